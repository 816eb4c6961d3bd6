using UnityEngine;

public class GameStateOverrider : MonoBehaviour {

	public bool getValue;
	public bool setValue;

	public int playerCoins;
	public bool isVIP;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// If both flags are set, the read happens first and the write then sends the same values
		// back.
		if (this.getValue) {
			this.playerCoins=GameState.instance.coins;
			this.isVIP=GameState.instance.isVIP;
		}

		if (this.setValue){
			GameState.instance.setCoins(this.playerCoins);
			GameState.instance.setVIP(this.isVIP);
		}
	}
}
