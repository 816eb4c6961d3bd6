using UnityEngine;

public class AdControl : MonoBehaviour {
	public bool hideOnly = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// While this object is active the banner is hidden; it comes back on disable unless hideOnly
	/// is set.
	/// </summary>
	void OnEnable() {
		AdMob.instance.showBanner(false);
	}

	void OnDisable() {
		if (hideOnly)
			return;

		AdMob.instance.showBanner(true);
	}
}
