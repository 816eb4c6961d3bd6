using UnityEngine;

public class ShopScreen : MonoBehaviour {
	bool bannerShowing;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		// Stores the banner state before hiding it so closing the shop puts it back as it was.
		this.bannerShowing = AdMob.instance.bannerViewShowing;
		AdMob.instance.showBanner (false);
	}

	void OnDisable()
	{
		AdMob.instance.showBanner (this.bannerShowing);
	}

	public void close()
	{
		Destroy (this.gameObject);
	}
}
