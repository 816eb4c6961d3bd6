/*
 * Shows the coin balance on a child DigitLabel and pulses the element when the balance changes.
 * While enabled, it listens to GameState.gameStateUpdated and restarts the run coroutine when the
 * label is out of date. The coroutine swaps the number at the peak of the pulse.
 */
using UnityEngine;
using System.Collections;

public class PlayerCoinsDisplay : MonoBehaviour {
	private Vector3 scale;

	void Awake () {
		// The starting scale is captured once so each pulse can return to it exactly.
		scale = GetComponent<RectTransform>().localScale;
	}

	// Use this for initialization
	void Start () {
		GetComponentInChildren<DigitLabel>().updateLabel(GameState.instance.coins);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
		GameState.instance.gameStateUpdated += updateLabel;
	}

	void OnDisable(){
		GameState.instance.gameStateUpdated -= updateLabel;
	}

	void updateLabel(){
		DigitLabel amount = GetComponentInChildren<DigitLabel>();

		if(amount.currentValue != GameState.instance.coins){
			// Stopping before starting by name restarts any pulse already under way instead of
			// running two at once.
			StopCoroutine("run");
			StartCoroutine("run");
		}
	}

	private IEnumerator run(){
		var t = GetComponent<RectTransform>();
		var speed = 0.8f;
		var s = 1f;
		while(true){
			// With speed 0.8, growing from 1 to 1.15 takes 0.15 × 0.8 = 0.12 s. The sign flip then
			// shrinks it back over another 0.12 s.
			s += Time.deltaTime / speed;
			if(s > 1.15f){
				s = 1.15f;
				speed *= -1;
				GetComponentInChildren<DigitLabel>().updateLabel(GameState.instance.coins);
			}else if(s < 1){
				s = 1;
				// The saved scale is restored so the pulse ends exactly at the starting size.
				t.localScale = scale;
				yield break;
			}
			
			t.localScale = scale * s;
			yield return null;
		}
	}
}
