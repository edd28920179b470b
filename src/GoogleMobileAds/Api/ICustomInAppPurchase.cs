/*
 * Defines the purchase object that is handed to
 * ICustomInAppPurchaseProcessor.ProcessInAppPurchase. The purchase exposes the id of the product
 * that was bought. The processor reports how the purchase ended by calling RecordResolution with a
 * PurchaseResolutionType value.
 */
namespace GoogleMobileAds.Api
{
    
    /// <summary>
    /// This interface represents a purchase.
    /// 
    /// When handlng this class accesor that is not supported by the underlying platform 
    /// will cause a InAppPurchaseUnsupportedException to be thrown.
    /// <para> 
    /// The values of the ProductId fields are dependent on the platform that they are
    /// externally represented on as enums due to unity do not support the extenstion
    /// method syntax used by C#;
    /// </para>
    /// 
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The interface declares only a getter, so the id is fixed by whoever creates the purchase
        /// object.
        /// </summary>
        string ProductId
        { get; }

        /// <summary>
        /// Records the resolution of a purchase.
        /// </summary>
        /// <param name="resolution">
        /// The resolution to record.
        /// </param>
        /// <exception cref="InAppPurchaseUnsupportedException">
        /// Raised when the current platform does not support this accessor.
        /// </exception>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
