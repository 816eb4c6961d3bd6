using UnityEngine;

public class RotateMe : MonoBehaviour {

	/// <summary>
	/// Degrees per second around Z, so 360 is one full turn each second.
	/// </summary>
	public float speed = 360;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<RectTransform>().Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
