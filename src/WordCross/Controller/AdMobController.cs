using System;
using EasyMobile;
using UnityEngine;

namespace WordCross.Controller
{
    /// <summary>
    /// Shows ads through AdManager: rewarded video with a callback, the banner and interstitials.
    /// </summary>
    public class AdMobController : MonoBehaviour
    {
        public static AdMobController instance;

        private Action onRewarded;

        void Awake()
        {
            instance = this;
            AdManager.RewardedAdCompleted += HandleRewardedAdCompleted;
        }

        void OnDestroy()
        {
            AdManager.RewardedAdCompleted -= HandleRewardedAdCompleted;
        }

        /// <summary>
        /// ok runs once the video was watched to the end; fail runs when no video is ready.
        /// </summary>
        public void ShowAd(Action ok, Action fail)
        {
            if (!AdManager.IsRewardedAdReady())
            {
                Debug.Log("rewarded ad not ready");
                fail();
                return;
            }
            onRewarded = ok;
            AdManager.ShowRewardedAd();
        }

        private void HandleRewardedAdCompleted(string location)
        {
            Action ok = onRewarded;
            onRewarded = null;
            if (ok != null)
            {
                ok();
            }
        }

        public void ShowBannerAd()
        {
            AdManager.ShowBannerAd();
        }

        public void HideBannerAd()
        {
            AdManager.HideBannerAd();
        }

        public void ShowInterstitialAd()
        {
            if (AdManager.IsInterstitialAdReady())
            {
                AdManager.ShowInterstitialAd();
            }
        }
    }
}
