using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad shown between screens.
    /// </summary>
    public class InterstitialAd : IAdListener
    {
        private readonly IGoogleMobileAdsInterstitialClient client;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId)
        {
            client = new AdService(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }

        public bool IsLoaded() { return client.IsLoaded(); }

        public void Show() { client.ShowInterstitial(); }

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
