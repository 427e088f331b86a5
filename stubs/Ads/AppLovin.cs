// Stand-in for the AppLovin SDK: shows nothing (logs "ad shown: ..."). An interstitial reports itself shown and
// closed at once, a rewarded one its reward approved in between.
using System;
using UnityEngine;

public static class AppLovin
{
	public static event Action onInterstitialShown;
	public static event Action onInterstitialClosed;
	public static event Action onRewardApproved;

	public static void InitializeSdk()
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}

	public static bool IsIncentInterstitialReady()
	{
		return true;
	}

	public static void ShowInterstitial()
	{
		Debug.Log("ad shown: applovin interstitial");
		onInterstitialShown?.Invoke();
		onInterstitialClosed?.Invoke();
	}

	public static void ShowRewardedInterstitial()
	{
		Debug.Log("ad shown: applovin rewarded video");
		onInterstitialShown?.Invoke();
		onRewardApproved?.Invoke();
		onInterstitialClosed?.Invoke();
	}
}
