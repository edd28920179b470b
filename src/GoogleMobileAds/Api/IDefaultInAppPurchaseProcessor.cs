namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This interface defines an object that processes a result for all in app purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor 
    {
        /// <summary>
        /// This method is called after every in-app purchase to determine the finality
        /// of the purchase. You should resolve a purchase as early in this process 
        /// as possible in order to avoid the user having a poor user experience.
        /// If this method does not resolve the purchase, your app will suffer several
        /// negative effects.
        /// </summary>
        /// <param name="result">
        /// The result of the purchase.
        /// </param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if a given SKU is a valid purchase intent. Returning false from
        /// this method will immediately fail a purchase.
        /// </summary>
        /// <returns><c>true</c>, if purchase was valided, <c>false</c> otherwise.</returns>
        /// <param name="sku">The identifier for an in app purchase item.</param>
        bool IsValidPurchase(string sku);

        /// <value>
        /// The public key provided by the Android Market to use when verifying
        /// in app purchase details.
        /// </value>
        string AndroidPublicKey 
        { get; }
    }
}
