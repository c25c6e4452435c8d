namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Gender enum for Gender parameter.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown value of gender targeting.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male value of gender targeting.
        /// </summary>
        Male,

        /// <summary>
        /// Female value of gender targeting.
        /// </summary>
        Female
    }

    /// <summary>
    /// Specifies the type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native template ad.
        /// </summary>
        CustomTemplate
    }
}
