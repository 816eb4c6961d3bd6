/*
 * Wraps an ad client for a banner. The constructor gives the client this object as its listener
 * and creates the banner, and every later call goes straight to that client, whose reports come
 * back as AdEvents events.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner ad shown at a fixed position on the screen.
    /// </summary>
    public class BannerView : AdEvents
    {
        private readonly IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = new AdService(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }

        public void Show() { client.ShowBannerView(); }

        public void Hide() { client.HideBannerView(); }

        public void Destroy() { client.DestroyBannerView(); }
    }
}
