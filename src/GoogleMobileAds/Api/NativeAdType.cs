namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Defines the types of native ads that can be loaded.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native custom template ad.
        /// </summary>
        CustomTemplate
    }
}
