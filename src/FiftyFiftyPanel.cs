/*
 * Plays a timed reveal: tips text after 0.3 seconds, bag and star effects 1.4 seconds later, then
 * after 1.8 more the panel hides and QAController removes two options.
 */
using UnityEngine;
using System.Collections;

public class FiftyFiftyPanel : MonoBehaviour {

	public GameObject tipsText;
	public GameObject bagEffects;
	public GameObject starEffects;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show(){
		this.gameObject.SetActive (true);
		// Coroutines only start on an active object, so activation comes first.
		StartCoroutine ("run");
	}

	IEnumerator run(){
		yield return new WaitForSeconds (0.3f);
		this.tipsText.SetActive (true);
		yield return new WaitForSeconds (1.4f);
		this.bagEffects.SetActive (true);
		this.starEffects.SetActive (true);
		yield return new WaitForSeconds (1.8f);
		this.gameObject.SetActive (false);
		QAController.instance.remove2Options ();
	}
}
