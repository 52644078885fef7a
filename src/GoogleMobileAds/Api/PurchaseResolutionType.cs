namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  The event type for a resolution action from a custom in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The user or the store could not complete the purchase, and the store reports that the
        /// purchase could not be completed.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// The purchase completes successfully, and the game should credit the user with the
        /// purchased item.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The user has cancelled the in-store purchase flow.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// The in-app purchase the user is attempting to complete is invalid, or does not
        /// have an associated SKU in the store.
        /// </summary>
        InvalidProduct = 3,
    }
}
