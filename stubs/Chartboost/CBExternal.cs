// Stand-in for the Chartboost SDK: the game only imports the namespace Chartboost and asks
// CBExternal whether an interstitial consumed the back key (the stand-in's ads close at once, so never).
namespace Chartboost
{
	internal static class ChartboostNamespace
	{
	}
}

namespace ChartboostSDK
{
	public static class CBExternal
	{
		public static bool onBackPressed()
		{
			return false;
		}
	}
}
