/// <summary>
/// Seldatra's own interstitials (our other games). It has no videos: a video interstitial shows
/// the same interstitial, and it never has a rewarded video.
/// </summary>
public class AdsSeldatra : AdsPlatformBase, IAdsPlatform
{
	public AdsSeldatra()
	{
		SeldatraAds.onInterstitialShown += OnAdShown;
		SeldatraAds.onInterstitialClosed += OnAdClosed;
	}

	public void ShowInterstitial()
	{
		SeldatraAds.ShowInterstitial();
	}

	public void ShowVideoInterstitial()
	{
		SeldatraAds.ShowInterstitial();
	}

	public void ShowRewardVideo()
	{
	}

	public bool SupportedByPlatform()
	{
		return true;
	}

	public bool HaveRewardVideo()
	{
		return false;
	}
}
