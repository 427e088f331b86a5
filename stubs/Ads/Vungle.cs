// Stand-in for the Vungle SDK: shows nothing (logs "ad shown: ..."). An ad reports itself started and then finished as
// a completed view.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return true;
	}

	public static void playAd(bool incentivized = false)
	{
		Debug.Log(incentivized ? "ad shown: vungle rewarded video" : "ad shown: vungle video");
		onAdStartedEvent?.Invoke();
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
	}
}
