using UnityEngine;
using System.Collections;

public class CoinBoostPanel : MonoBehaviour {
	public float closeTime = 2.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each activation restarts the timer, so the panel always hides closeTime seconds after being
	/// shown.
	/// </summary>
	void OnEnable(){
		StartCoroutine(run());
	}

	IEnumerator run(){
		yield return new WaitForSeconds(closeTime);
		this.gameObject.SetActive(false);
	}

}
