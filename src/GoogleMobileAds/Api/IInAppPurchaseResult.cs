namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the IAP purchase result that will be sent to Google.
    /// </summary>
	public interface IInAppPurchaseResult {
        /// <summary>
        /// Called to complete the purchase.
        /// </summary>
		void FinishPurchase();

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The identifier of the product.</value>
		string ProductId { get; }
	}
}
