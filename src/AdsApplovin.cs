/// <summary>
/// AppLovin: interstitials (a video one is an interstitial too) and rewarded videos.
/// </summary>
public class AdsApplovin : IAdsPlatform
{
	bool showing; // an ad is on the screen
	bool shown; // an ad has been displayed since launch

	public AdsApplovin()
	{
		AppLovin.onAppLovinEventReceived += OnAppLovinEvent;
		AppLovin.InitializeSdk();
		AppLovin.LoadRewardedInterstitial();
	}

	void OnAppLovinEvent(string ev)
	{
		switch (ev)
		{
		case "DISPLAYEDINTER":
			showing = shown = true;
			break;
		case "HIDDENINTER":
			showing = false;
			// The next rewarded video is loaded as soon as one closes.
			AppLovin.LoadRewardedInterstitial();
			break;
		case "REWARDAPPROVEDINFO":
			EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward);
			break;
		}
	}

	public void ShowInterstitial()
	{
		AppLovin.ShowInterstitial();
	}

	public void ShowVideoInterstitial()
	{
		AppLovin.ShowInterstitial();
	}

	public void ShowRewardVideo()
	{
		AppLovin.ShowRewardedInterstitial();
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
		return Game.current.gamePlatform != EGamePlatform.WP8;
	}

	public bool HaveRewardVideo()
	{
		return AppLovin.IsIncentInterstitialReady();
	}
}
