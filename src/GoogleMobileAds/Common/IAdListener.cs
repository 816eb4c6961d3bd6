namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Interface for receiving ad events from native ad objects.
    /// </summary>
    /// <seealso cref="GoogleMobileAds.Common.IGoogleMobileAdsBannerClient"/> 
    /// <seealso cref="GoogleMobileAds.Common.IGoogleMobileAdsInterstitialClient"/>
    interface IAdListener
    {
  
        /// <summary>
        /// Handler for the SDK's AdListener.onAdLoaded().
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Handler for the SDK's AdListener.onAdFailedToLoad().
        /// </summary>
        /// <param name="message"> The message description of the load failure. </param>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Handler for the SDK's AdListener.onAdOpened().
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Handler for the SDK's AdListener.onAdClosing().
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Handler for the SDK's AdListener.onAdClosed().
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Handler for the SDK's AdListener.onAdLeftApplication().
        /// </summary>
        void FireAdLeftApplication();
    }
}
