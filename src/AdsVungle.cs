/// <summary>
/// Vungle: every ad is a video, so both interstitials play the same ad; a rewarded one is played
/// as incentivized.
/// </summary>
public class AdsVungle : AdsPlatformBase, IAdsPlatform
{
	bool incentivized;

	public AdsVungle()
	{
		Vungle.onAdStartedEvent += OnAdShown;
		Vungle.onAdFinishedEvent += OnAdFinished;
		Vungle.init(Game.current.VungleAppIdAndroid, Game.current.VungleAppIdIOS, Game.current.VungleAppIdWP8);
	}

	void OnAdFinished(AdFinishedEventArgs args)
	{
		OnAdClosed();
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

	public bool SupportedByPlatform()
	{
		return Game.current.gamePlatform != EGamePlatform.Amazon;
	}

	public bool HaveRewardVideo()
	{
		return Vungle.isAdvertAvailable();
	}
}
