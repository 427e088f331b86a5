// Stand-in for Seldatra's own ad SDK (the publisher's cross-promotion interstitials): shows
// nothing (logs "ad shown: ..."). An interstitial reports itself shown and closed at once.
using System;
using UnityEngine;

public static class SeldatraAds
{
	public static event Action onInterstitialShown;
	public static event Action onInterstitialClosed;

	public static void ShowInterstitial()
	{
		Debug.Log("ad shown: seldatra interstitial");
		onInterstitialShown?.Invoke();
		onInterstitialClosed?.Invoke();
	}
}
