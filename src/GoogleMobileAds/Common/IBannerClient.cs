/*
 * Internal contract for a platform-specific banner. CreateBannerView sets the ad unit, size and
 * screen position. LoadAd then requests an ad, and ShowBannerView, HideBannerView and
 * DestroyBannerView control the view afterwards. Five events report a successful load, a failed
 * load, the ad opening, the ad closing and the user leaving the app.
 */
namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // Interface exposed for interaction with native instances of BannerView.
    internal interface IBannerClient
    {
        // Using event pattern instead of Action to match GoogleMobileAds-iOS style.
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only this event carries a specialised argument type, AdFailedToLoadEventArgs; the other
        /// four use plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
