using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner ad shown at a fixed position on the screen.
    /// </summary>
    public class BannerView : IAdListener
    {
        private readonly IGoogleMobileAdsBannerClient client;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = new AdService(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }

        public void Show() { client.ShowBannerView(); }

        public void Hide() { client.HideBannerView(); }

        public void Destroy() { client.DestroyBannerView(); }

        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        void IAdListener.FireAdLoaded() { Raise(AdLoaded); }

        void IAdListener.FireAdFailedToLoad(string message)
        {
            EventHandler<AdFailedToLoadEventArgs> handler = AdFailedToLoad;
            if (handler != null)
                handler(this, new AdFailedToLoadEventArgs { Message = message });
        }

        void IAdListener.FireAdOpened() { Raise(AdOpened); }

        void IAdListener.FireAdClosing() { Raise(AdClosing); }

        void IAdListener.FireAdClosed() { Raise(AdClosed); }

        void IAdListener.FireAdLeftApplication() { Raise(AdLeftApplication); }
    }
}
