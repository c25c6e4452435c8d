/*
 * Store and product-type enums for in-app purchases.
 */
using UnityEngine;

namespace EasyMobile
{
    public enum IAPStore
    {
        AmazonApps,
        AppleAppStore,
        GooglePlay,
        MacAppStore,
        SamsungApps,
        WindowsStore
    }

    public enum IAPProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Member order differs from IAPStore, so GooglePlay is 0 here but 2 there; map between the two
    /// enums by name, not by casting.
    /// </summary>
    public enum IAPAndroidStore
    {
        GooglePlay,
        AmazonAppStore,
        SamsungApps,
        NotSpecified
    }
}
