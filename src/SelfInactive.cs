/*
 * Deactivates target, or this object when none is set, delay seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class SelfInactive : MonoBehaviour {

	public GameObject target;
	public float delay =2;
	// Use this for initialization
	void Start () {
		if (target == null)
			target = gameObject;
		StartCoroutine ("run");
	}

	IEnumerator run()
	{
		yield return new WaitForSeconds(delay);
		this.target.SetActive (false);
	}
}
