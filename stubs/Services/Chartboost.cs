// Plain stand-in for the Chartboost ad service binding: no network. Showing what was cached makes
// an impression visible; the back key or destroy dismisses it.
using System.Collections.Generic;

namespace Chartboost
{
	public static class CBBinding
	{
		static bool moreAppsCached, impressionVisible;
		static readonly HashSet<string> interstitials = new HashSet<string>();
		public static bool initialized { get; private set; }

		public static void init(string appId, string appSignature) { initialized = true; }
		public static void cacheMoreApps() { moreAppsCached = true; }
		public static void showMoreApps()
		{
			if (moreAppsCached) { moreAppsCached = false; impressionVisible = true; }
		}
		public static void cacheInterstitial(string location) { interstitials.Add(location); }
		public static void showInterstitial(string location)
		{
			if (interstitials.Remove(location)) impressionVisible = true;
		}
		public static bool isImpressionVisible() { return impressionVisible; }

		// Dismisses a visible impression and answers true; false when there is none.
		public static bool onBackPressed()
		{
			if (!impressionVisible) return false;
			impressionVisible = false;
			return true;
		}
		public static void pause(bool pause) { }
		public static void destroy()
		{
			initialized = impressionVisible = moreAppsCached = false;
			interstitials.Clear();
		}
	}
}
