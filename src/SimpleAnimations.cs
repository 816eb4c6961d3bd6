/*
 * Plays small coroutine animations on a RectTransform: a scale-in from zero and a vertical slide
 * to the current y. Start plays defaultAnimation unless it is None. playAnimation handles only
 * ScaleIn, so the other enum values do nothing there.
 */
using UnityEngine;
using System.Collections;

public class SimpleAnimations : MonoBehaviour {

	public enum Animation{
		None,
		ScaleIn,
		ScaleOut,
		SlideDown,
		SlideUp
	}

	public Animation defaultAnimation = Animation.None;
	public float duration = 1f;

	// Use this for initialization
	void Start () {
		if (defaultAnimation != Animation.None) {
			playAnimation(defaultAnimation);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playAnimation(Animation a){
		switch (a) {
			case Animation.ScaleIn:
				playScaleIn ();
				break;
		}
	}

	public void playScaleIn(){
		StartCoroutine ("startScaleIn");
	}

	private IEnumerator startScaleIn(){
		// Scale starts at zero in x and y and grows by deltaTime / duration each frame, so a
		// duration of 1 takes one second.
		Transform t = GetComponent<RectTransform> ();
		t.localScale = new Vector3 (0, 0, 1);
		
		float s = 0;

		while (s < 1f) {
			s += Time.deltaTime / duration;
			// Clamping stops the scale at exactly 1, which ends the loop.
			s = Mathf.Min (s, 1);
			t.localScale = new Vector3 (s, s, 1);
			yield return null;
		}
	}

	public void playSlide(float fromY){
		StartCoroutine (startSlide (fromY));
	}

	private IEnumerator startSlide(float fromY){
		Transform t = GetComponent<RectTransform> ();
		float y = t.localPosition.y;
		// The slide moves up when fromY is below the current y. For example, fromY -100 to y 0
		// gives direction 1 and steps of 100 × deltaTime / duration.
		int direction = fromY < y ? 1 : -1;
		float s = fromY;
		
		while ((y - s) * direction > 0) {
			// duration is in seconds for the whole slide from fromY to y.
			s += (y - fromY) * Time.deltaTime / duration;
			// Clamping toward y lands the slide exactly on the target and ends the loop.
			s = direction > 0 ? Mathf.Min (s, y) : Mathf.Max (s, y);
			t.localPosition = new Vector3 (t.localPosition.x, s, t.localPosition.z);
			yield return null;
		}
	}
}
