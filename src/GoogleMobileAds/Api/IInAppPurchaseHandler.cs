namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines a purchase listener that communicates IAP status to AdMob.
    /// </summary>
	public interface IInAppPurchaseHandler{

        /// <summary>
        /// Called when a purchase has been finished processing.
        /// </summary>
        /// <param name="result">Defines the purchase result.</param>
		void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if a purchase is valid.
        /// </summary>
        /// <returns><c>true</c>, if valid purchase was ised, <c>false</c> otherwise.</returns>
        /// <param name="sku">Sku of the purchase.</param>
		bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey {get; }
	}
}
