/*
 * Declares the user gender values used by the ads API.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The gender of the user.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    };
}
