// Stand-in for the Chartboost SDK's ad calls: shows nothing (logs "ad shown: ..."). An ad reports itself displayed and
// dismissed at once, a rewarded video completed in between.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("ad shown: chartboost interstitial");
			didDisplayInterstitial?.Invoke(location);
			didDismissInterstitial?.Invoke(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return true;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("ad shown: chartboost rewarded video");
			didDisplayRewardedVideo?.Invoke(location);
			didCompleteRewardedVideo?.Invoke(location, 0);
			didDismissRewardedVideo?.Invoke(location);
		}
	}
}
