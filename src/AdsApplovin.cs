/// <summary>
/// AppLovin: interstitials (a video one is an interstitial too) and rewarded videos.
/// </summary>
public class AdsApplovin : AdsPlatformBase, IAdsPlatform
{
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
			OnAdShown();
			break;
		case "HIDDENINTER":
			OnAdClosed();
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

	public bool SupportedByPlatform()
	{
		return Game.current.gamePlatform != EGamePlatform.WP8;
	}

	public bool HaveRewardVideo()
	{
		return AppLovin.IsIncentInterstitialReady();
	}
}
