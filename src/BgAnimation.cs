using UnityEngine;

/// <summary>
/// Scrolls the RawImage texture vertically by moving its UV rect.
/// </summary>
public class BgAnimation : MonoBehaviour {

	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Rect rect = GetComponent<UnityEngine.UI.RawImage>().uvRect;
		rect.y += speed * Time.deltaTime;
		// Wraps the offset into the range -1 to 1 so it never grows without bound; a repeating
		// texture looks the same after a shift of 1.
		if (rect.y > 1)
			rect.y -= 1;
		if (rect.y < -1)
			rect.y += 1;
		GetComponent<UnityEngine.UI.RawImage>().uvRect = rect;
	}
}
