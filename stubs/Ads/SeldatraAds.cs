// Stand-in for Seldatra's own ad SDK (the publisher's cross-promotion interstitials): shows
// nothing. An interstitial reports itself shown and closed at once.
using System;

public static class SeldatraAds
{
	public static event Action onInterstitialShown;
	public static event Action onInterstitialClosed;

	public static void ShowInterstitial()
	{
		onInterstitialShown?.Invoke();
		onInterstitialClosed?.Invoke();
	}
}
