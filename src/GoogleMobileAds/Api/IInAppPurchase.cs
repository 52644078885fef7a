namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  Data representation of a completed Google Mobile Ads in-app purchase request from the
    ///  client side Unity object.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// The product SKU of the item, as reported by the store.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Once processed, call this method to mark the transaction as finished, and allow the
        /// resolution callback from the customized transaction processor to be invoked. Failure
        /// to call this method will cause the resolution event handler to not be invoked.
        /// </summary>
        void FinishPurchase();
    }

    /// <summary>
    ///  Data representation of an in-app purchase resolution action from a Google Mobile Ads in-app
    ///  purchase request.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The product SKU of the item, as reported by the store.
        /// </summary>
        string ProductId { get; }

        ///<summary> Once processed, call this method to mark the transaction as finished, and allow
        /// the garbage collector to clean up the associated resources. Failure to call this method
        /// will cause the garbage collector to force cleanup, and cause a small memory leak.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
