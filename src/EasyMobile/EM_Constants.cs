/*
 * Shared enums naming the ad networks and the three ad formats.
 */
namespace EasyMobile
{
    public enum AdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }

    public enum AdType
    {
        Banner,
        Interstitial,
        Rewarded
    }
}
