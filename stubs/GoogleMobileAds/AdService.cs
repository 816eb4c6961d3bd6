// Stand-in for the Google Mobile Ads ad service: no network, no threads; every load succeeds at once.
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    class AdService : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        private readonly IAdListener listener;
        private bool loaded;

        public bool Visible { get; private set; }

        public AdService(IAdListener listener)
        {
            this.listener = listener;
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void CreateInterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            listener.FireAdLoaded();
        }

        public void ShowBannerView() { Visible = true; }

        public void HideBannerView() { Visible = false; }

        public void DestroyBannerView() { }

        public bool IsLoaded() { return loaded; }

        // The viewer closes the ad at once; a closed ad must be loaded again.
        public void ShowInterstitial()
        {
            if (!loaded)
                return;
            loaded = false;
            listener.FireAdOpened();
            listener.FireAdClosing();
            listener.FireAdClosed();
        }

        public void DestroyInterstitial() { }
    }
}
