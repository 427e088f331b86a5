/// <summary>
/// Vungle: every ad is a video, so both interstitials play the same ad; a rewarded one is played
/// as incentivized.
/// </summary>
public class AdsVungle : IAdsPlatform
{
	bool showing; // an ad is on the screen
	bool shown; // an ad has been displayed since launch
	bool incentivized;

	public AdsVungle()
	{
		Vungle.onAdStartedEvent += OnAdStarted;
		Vungle.onAdFinishedEvent += OnAdFinished;
		Vungle.init(Game.current.VungleAppIdAndroid, Game.current.VungleAppIdIOS, Game.current.VungleAppIdWP8);
	}

	void OnAdStarted()
	{
		showing = shown = true;
	}

	void OnAdFinished(AdFinishedEventArgs args)
	{
		showing = false;
		// Only a rewarded ad watched to the end earns the reward.
		if (incentivized && args.IsCompletedView)
			EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward);
	}

	public void ShowInterstitial()
	{
		incentivized = false;
		Vungle.playAd();
	}

	public void ShowVideoInterstitial()
	{
		ShowInterstitial();
	}

	public void ShowRewardVideo()
	{
		incentivized = true;
		Vungle.playAd(true);
	}

	public bool StillShow()
	{
		return showing;
	}

	public bool WasShow()
	{
		return shown;
	}

	public bool SupportedByPlatform()
	{
		return Game.current.gamePlatform != EGamePlatform.Amazon;
	}

	public bool HaveRewardVideo()
	{
		return Vungle.isAdvertAvailable();
	}
}
