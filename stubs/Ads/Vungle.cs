// Stand-in for the Vungle SDK: shows nothing. An ad reports itself started and then finished as
// a completed view.
using System;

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
		onAdStartedEvent?.Invoke();
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
	}
}
