using ChartboostSDK;
// The game also has a namespace Chartboost, so the SDK class goes by an alias.
using CB = ChartboostSDK.Chartboost;

/// <summary>
/// Chartboost: interstitials (a video one is an interstitial too) and rewarded videos, at the
/// default location.
/// </summary>
public class AdsChartboost : IAdsPlatform
{
	bool showing; // an ad is on the screen
	bool shown; // an ad has been displayed since launch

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
		showing = shown = true;
	}

	void OnDismiss(CBLocation location)
	{
		showing = false;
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
		return CB.hasRewardedVideo(CBLocation.Default);
	}
}
