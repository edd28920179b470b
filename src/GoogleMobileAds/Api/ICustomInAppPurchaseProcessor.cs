namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This interface defines an object that can deal with an IInAppPurchaseResult.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// This method should process any logic required when an in app purchase
        /// is made. The implementation is responsible for ensuring that the purchase
        /// is resolved. Resolving a purchase indicates the ultimate failure or success
        /// of the purchase. 
        /// <para>
        /// If a purchase is not consumed it will try to be continously reissued if the
        /// owning <c>InAppPurchaseActivity</c> is in the foreground.
        /// </para>
        /// </summary>
        /// <param name="purchase">
        /// The purchase to process.
        /// </param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);        
    }
}
