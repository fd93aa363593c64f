// Stand-in for the ad plugins (StartApp, Google Mobile Ads): no ad service is reached; an ad is
// only logged.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd()
		{
			Debug.Log("ad: load");
		}

		public static void showAd()
		{
			Debug.Log("ad: show");
		}
	}
}

namespace GoogleMobileAds.Api
{
	// The scripts only name this namespace.
	class Placeholder
	{
	}
}
