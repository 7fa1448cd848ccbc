// Stand-in for the ad SDK (AppodealAds.Unity.Api): prints what was asked; no ads are shown.
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;

        private static string Name(int adTypes)
        {
            return adTypes == BANNER ? "BANNER" : adTypes == BANNER_BOTTOM ? "BANNER_BOTTOM" : adTypes == INTERSTITIAL ? "INTERSTITIAL" : adTypes.ToString();
        }

        public static void initialize(string appKey, int adTypes) { Debug.Log("[ads] initialize " + appKey); }
        public static void disableNetwork(string network) { Debug.Log("[ads] disable network " + network); }
        public static void disableLocationPermissionCheck() { Debug.Log("[ads] disable location permission check"); }
        public static bool show(int adTypes) { Debug.Log("[ads] show " + Name(adTypes)); return false; }
        public static void hide(int adTypes) { Debug.Log("[ads] hide " + Name(adTypes)); }
    }
}
