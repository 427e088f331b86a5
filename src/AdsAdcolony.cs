/// <summary>
/// AdColony: videos only, so a static interstitial plays the interstitial zone's video too;
/// rewarded videos play in the V4VC zone. App and zone ids come from Game for its platform.
/// </summary>
public class AdsAdcolony : AdsPlatformBase, IAdsPlatform
{
	string zoneInterstitial;
	string zoneRewarded;

	public AdsAdcolony()
	{
		Game game = Game.current;
		// The SDK's callbacks are delegates that are set, not added to: one listener each.
		AdColony.OnVideoStarted = OnAdShown;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		switch (game.gamePlatform)
		{
		case EGamePlatform.iPhone:
			Configure(game.AdColonyAppIdIOS, game.AdColonyZoneInterstitialIOS, game.AdColonyZoneRewardedIOS);
			break;
		case EGamePlatform.Amazon:
			Configure(game.AdColonyAppIdAmazon, game.AdColonyZoneInterstitialAmazon, game.AdColonyZoneRewardedAmazon);
			break;
		default:
			Configure(game.AdColonyAppIdAndroid, game.AdColonyZoneInterstitialAndroid, game.AdColonyZoneRewardedAndroid);
			break;
		}
	}

	void Configure(string appId, string interstitial, string rewarded)
	{
		zoneInterstitial = interstitial;
		zoneRewarded = rewarded;
		AdColony.Configure(Game.current.client_version.ToString(), appId, interstitial, rewarded);
	}

	void OnVideoFinished(bool adWasShown)
	{
		OnAdClosed();
	}

	void OnV4VCResult(bool success, string name, int amount)
	{
		// The server decides the amount; the client only reports the completed video.
		if (success) EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward);
	}

	public void ShowInterstitial()
	{
		AdColony.ShowVideoAd(zoneInterstitial);
	}

	public void ShowVideoInterstitial()
	{
		AdColony.ShowVideoAd(zoneInterstitial);
	}

	public void ShowRewardVideo()
	{
		AdColony.ShowV4VC(false, zoneRewarded);
	}

	public bool SupportedByPlatform()
	{
		return Game.current.gamePlatform != EGamePlatform.WP8;
	}

	public bool HaveRewardVideo()
	{
		return AdColony.IsV4VCAvailable(zoneRewarded);
	}
}
