// Stand-in for the AdColony SDK: shows nothing (logs "ad shown: ..."). A video reports itself started and finished as
// shown; a V4VC (rewarded) video reports a successful reward before it finishes.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return true;
	}

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("ad shown: adcolony video");
		OnVideoStarted?.Invoke();
		OnVideoFinished?.Invoke(true);
	}

	public static void ShowV4VC(bool popupDialog, string zoneId)
	{
		Debug.Log("ad shown: adcolony rewarded video");
		OnVideoStarted?.Invoke();
		OnV4VCResult?.Invoke(true, string.Empty, 0);
		OnVideoFinished?.Invoke(true);
	}
}
