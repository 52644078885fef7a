using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines the methods that banner-related interactions with the Google Mobile Ads SDK should
    // implement.
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Failures carry AdFailedToLoadEventArgs. The other events pass plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Banner lifecycle: create, load, show or hide, then destroy.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
