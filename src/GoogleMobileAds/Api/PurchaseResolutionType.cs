/*
 * Possible outcomes passed to RecordResolution; Failure is 0 and is therefore the default value.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
