using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Extend this interface to customize how the in-app purchase notifications are resolved.
    /// </summary>
    /// <remarks>
    /// Only implement this interface if a custom behavior is required when handling in-app
    /// purchase notifications and resolutions. This interface works in conjunction with
    /// <c> ICustomInAppPurchase</c>: when the user triggers an in-app purchase action using
    /// a custom call-to-action, a customized processor may redeem the purchase through external
    /// transaction processing services.
    /// </remarks>
    /// <seealso cref="ICustomInAppPurchase"/>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Carries out the in-store purchase flow synchronously.
        /// </summary>
        /// <param name="purchase">Object representing the in-app purchase
        /// the user wishes to complete, e.g. "50 gold coins". The
        /// <c>ICustomInAppPurchase</c> object may be interacted with both
        /// synchronously and asynchronously. At the end of this call,
        /// <c>ICustomInAppPurchase.RecordResolution</c> should be called with
        /// an appropriate resolution if the purchase was not successful.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// Extend this interface to customize how AdMob initiates the in-store purchase request flow
    /// after a user-initiated interaction triggers an in-app purchase event. Also see
    /// IInAppPurchase for the data representation for an in-app purchase request.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Invoked to resolve a completed in-app purchase initiated from the client.
        /// </summary>
        /// <param name="result">An <c>IInAppPurchaseResult</c> containing information on the in-app purchase and
        /// relevant purchase id from the native in-app purchase. See documentation for platform-
        /// specific purchase ids, e.g. Android, iOS. Once processed, call <c>FinishPurchase</c> to
        /// mark the transaction as finished, and allow the resolution callback to now be invoked.
        /// </param>
        /// <seealso cref="IInAppPurchaseResult.FinishPurchase"/>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// An optional callback that can be utilized to validate purchase data
        /// before an in-store purchase flow is initiated.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Returns the public key provided by Google for Android.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
