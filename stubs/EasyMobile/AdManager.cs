// Stand-in for Easy Mobile's advertising (EasyMobile.AdManager): a rewarded ad is always ready and completes when shown; banner and interstitial calls are logged; no ad network.
using System;

namespace EasyMobile
{
    public static class AdManager
    {
        /// <summary>Raised with the ad location name when a rewarded ad was watched to the end.</summary>
        public static event Action<string> RewardedAdCompleted;

        public static bool IsRewardedAdReady() => true;

        public static void ShowRewardedAd()
        {
            UnityEngine.Debug.Log("[Ads] rewarded ad shown and completed");
            RewardedAdCompleted?.Invoke("Default");
        }

        public static bool IsInterstitialAdReady() => true;

        public static void ShowInterstitialAd() => UnityEngine.Debug.Log("[Ads] interstitial ad shown");

        public static void ShowBannerAd() => UnityEngine.Debug.Log("[Ads] banner shown");

        public static void HideBannerAd() => UnityEngine.Debug.Log("[Ads] banner hidden");
    }
}
