using ChartboostSDK;
// The game also has a namespace Chartboost, so the SDK class goes by an alias.
using CB = ChartboostSDK.Chartboost;

/// <summary>
/// Chartboost: interstitials (a video one is an interstitial too) and rewarded videos, at the
/// default location.
/// </summary>
public class AdsChartboost : AdsPlatformBase, IAdsPlatform
{
	public AdsChartboost()
	{
		CB.didDisplayInterstitial += OnDisplay;
		CB.didDisplayRewardedVideo += OnDisplay;
		CB.didDismissInterstitial += OnDismiss;
		CB.didDismissRewardedVideo += OnDismiss;
		CB.didCompleteRewardedVideo += OnCompleteRewardedVideo;
		CB.cacheRewardedVideo(CBLocation.Default);
	}

	void OnDisplay(CBLocation location)
	{
		OnAdShown();
	}

	void OnDismiss(CBLocation location)
	{
		OnAdClosed();
	}

	void OnCompleteRewardedVideo(CBLocation location, int reward)
	{
		// The server decides the reward; the client only reports the completed video.
		EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward);
		CB.cacheRewardedVideo(CBLocation.Default);
	}

	public void ShowInterstitial()
	{
		CB.showInterstitial(CBLocation.Default);
	}

	public void ShowVideoInterstitial()
	{
		CB.showInterstitial(CBLocation.Default);
	}

	public void ShowRewardVideo()
	{
		CB.showRewardedVideo(CBLocation.Default);
	}

	public bool SupportedByPlatform()
	{
		return Game.current.gamePlatform != EGamePlatform.WP8;
	}

	public bool HaveRewardVideo()
	{
		return CB.hasRewardedVideo(CBLocation.Default);
	}
}
