namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;
    using GoogleMobileAds.Api;

    /// <summary>
    /// Represents native ads.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        /// Gets a byte[] for the asset with the given key; null if no asset exists for that key.
        byte[] GetImageByteArray(string key);
        /// <summary>
        /// This is the only member that lists asset names; the other members take a key or name
        /// from the caller.
        /// </summary>
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
