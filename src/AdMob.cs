using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// Process-wide singleton created eagerly. It holds at most one banner and one interstitial at a
/// time.
/// </summary>
public class AdMob {

	private BannerView bannerView;
	private InterstitialAd interstitial;

	private static AdMob _instance = new AdMob();

	public static AdMob instance {
		get {
		return _instance;
		}
	}

	public bool bannerViewShowing = false;

	public void prepareFullScreenAd(){
		RequestInterstitial();
	}

	public void RequestBanner()
	{

		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		
		// Clean up banner ad before creating a new one.
		if (bannerView != null)
		{
			// The old banner is hidden and destroyed before replacing it, so two native banners
			// never stay on screen.
			bannerView.Hide();
			bannerView.Destroy();
			bannerView = null;
		}
		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		// Register for ad events.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;

		// New banners start hidden and appear only through showBanner(true). Loading does not show
		// them.
		bannerView.Hide();
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}
	/// <summary>
	/// Each call destroys the previous interstitial and builds a fresh one.
	/// </summary>
	private void RequestInterstitial()
	{

		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		// Clean up interstitial ad before creating a new one.
		if (interstitial != null)
			interstitial.Destroy();

		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);
		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		// Load an interstitial ad.

		interstitial.LoadAd(createAdRequest());
	}
	
	private AdRequest createAdRequest(){
		return new AdRequest.Builder().Build();
	}

	public bool ShowInterstitial () {
		// Returns false when the interstitial was never requested or has not finished loading.
		// Callers must handle a skipped ad.
		if (interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
			return true;
		} else {
			Debug.Log("Interstitial is not ready yet.");
			return false;
		}
	}

	public void showBanner(bool show){
		// Does nothing until RequestBanner has run, and then bannerViewShowing keeps its old
		// value.
		if (bannerView == null)
			return;
		
		if (show) {
			bannerView.Show ();
			bannerViewShowing = true;
		}
		else
		{
			bannerView.Hide ();
			bannerViewShowing = false;
		}
	}

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		Debug.Log("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		Debug.Log("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, System.EventArgs args)
	{
		Debug.Log("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		Debug.Log("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		Debug.Log("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialClosed event received and reload");
		// An interstitial can be shown only once, so a fresh one replaces it after closing to
		// have the next ad ready.
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		Debug.Log("HandleInterstitialLeftApplication event received");
	}
	#endregion


}
