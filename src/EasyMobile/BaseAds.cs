/*
 * Lists the ad networks that can be chosen for banner, interstitial and rewarded ads, plus the
 * screen anchors for a banner.
 */
using UnityEngine;

namespace EasyMobile
{
    #region Banner

    public enum BannerAdNetwork
    {
        /// <summary>
        /// Explicit values 0, 2 and 4 fix each member's stored integer, so reordering the members
        /// leaves casts unchanged.
        /// </summary>
        None = 0,
        AdMob = 2,
        Heyzap = 4
    }

    public enum BannerAdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    #endregion


    #region Interstitial
    public enum InterstitialAdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }
    #endregion

    #region Rewarded
    public enum RewardedAdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }
    #endregion




}
