/*
 * Wraps an ad client for a full-screen ad. The constructor hands this object to the client as its
 * listener and creates the ad; each method then forwards to that client, and its load, open and
 * close reports return as AdEvents events.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad shown between screens.
    /// </summary>
    public class InterstitialAd : AdEvents
    {
        private readonly IGoogleMobileAdsInterstitialClient client;

        public InterstitialAd(string adUnitId)
        {
            client = new AdService(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }

        public bool IsLoaded() { return client.IsLoaded(); }

        public void Show() { client.ShowInterstitial(); }

        public void Destroy() { client.DestroyInterstitial(); }
    }
}
