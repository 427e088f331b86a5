/// <summary>
/// AppLovin: interstitials (a video one is an interstitial too) and rewarded videos.
/// </summary>
public class AdsApplovin : AdsPlatformBase, IAdsPlatform
{
	public AdsApplovin()
	{
		AppLovin.onInterstitialShown += OnAdShown;
		AppLovin.onInterstitialClosed += OnInterstitialClosed;
		AppLovin.onRewardApproved += OnRewardApproved;
		AppLovin.InitializeSdk();
		AppLovin.LoadRewardedInterstitial();
	}

	void OnInterstitialClosed()
	{
		OnAdClosed();
		// The next rewarded video is loaded as soon as one closes.
		AppLovin.LoadRewardedInterstitial();
	}

	void OnRewardApproved()
	{
		EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward);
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
