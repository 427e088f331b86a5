/// <summary>
/// Seldatra's own interstitials (our other games). It has no videos: a video interstitial shows
/// the same interstitial, and it never has a rewarded video.
/// </summary>
public class AdsSeldatra : IAdsPlatform
{
	bool showing; // an ad is on the screen
	bool shown; // an ad has been displayed since launch

	public AdsSeldatra()
	{
		SeldatraAds.onInterstitialShown += OnShown;
		SeldatraAds.onInterstitialClosed += OnClosed;
	}

	void OnShown()
	{
		showing = shown = true;
	}

	void OnClosed()
	{
		showing = false;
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
		return true;
	}

	public bool HaveRewardVideo()
	{
		return false;
	}
}
