/*
 * Shows either a VIP mark or the potion count, and redraws whenever GameState raises
 * gameStateUpdated while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour {
	public Text label;
	public Text vip;
	public GameObject potion;

	// Use this for initialization
	void Start () {
		updateLabel();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		GameState.instance.gameStateUpdated += updateLabel;
		updateLabel();
	}

	void OnDisable() {
		GameState.instance.gameStateUpdated -= updateLabel;
	}

	void updateLabel(){
		if(GameState.instance.isVIP){
			this.vip.gameObject.SetActive(true);
			label.gameObject.SetActive(false);
		}else{
			this.vip.gameObject.SetActive(false);
			label.gameObject.SetActive(true);
			// Counts above 99 are capped in the label: 120 shows as 99+, while 99 shows as 99.
			this.label.text = GameState.instance.potions > 99 ? "99+" : GameState.instance.potions.ToString();
		}
	}

	public void showPotion(){
		potion.SetActive(true);
	}
}
