/*
 * Purchase outcome passed to IDefaultInAppPurchaseProcessor.ProcessCompletedInAppPurchase; it
 * carries the product id and a way to finish the purchase.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseResult
    {
        string ProductId
        { get; }
    
        /// <summary>
        /// Indicates to Google Play that your app has recognized the purchase of an item
        /// </summary>
        void FinishPurchase();
    }
}
