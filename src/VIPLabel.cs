using UnityEngine;
using UnityEngine.UI;

public class VIPLabel : MonoBehaviour {
	public Sprite vipOn;
	// Use this for initialization
	void Start () {
		this.stateUpdated ();
	}

	void stateUpdated()
	{
		// Only switches on; losing VIP does not restore the first sprite.
		if (GameState.instance.isVIP) {
			GetComponent<Image>().sprite = vipOn;
		}
	}

	void OnEnable()
	{
		GameState.instance.gameStateUpdated += this.stateUpdated;
	}
	
	void OnDisable()
	{
		GameState.instance.gameStateUpdated -= this.stateUpdated;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
