/*
 * Demographic gender values for ad targeting, numbered Unknown 0, Male 1 and Female 2, so a
 * default Gender is Unknown.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of a user in DoubleClick's demographic targeting system.
    /// For more information see https://support.google.com/dfp_sb/answer/3280686
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
