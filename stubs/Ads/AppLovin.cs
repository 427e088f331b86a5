// Stand-in for the AppLovin SDK: shows nothing (logs "ad shown: ..."). An interstitial reports itself displayed and
// hidden at once, a rewarded one approved in between. Events come through a C# event here
// instead of the SDK's UnitySendMessage listener.
using System;
using UnityEngine;

public static class AppLovin
{
	public static event Action<string> onAppLovinEventReceived;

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
		Send("DISPLAYEDINTER");
		Send("HIDDENINTER");
	}

	public static void ShowRewardedInterstitial()
	{
		Debug.Log("ad shown: applovin rewarded video");
		Send("DISPLAYEDINTER");
		Send("REWARDAPPROVEDINFO");
		Send("HIDDENINTER");
	}

	static void Send(string ev)
	{
		onAppLovinEventReceived?.Invoke(ev);
	}
}
