/*
 * Shows a stage's lock and price, and unlocks the button once GameState reports the stage opened.
 * Clicking an opened stage reveals its level list or plays level 1; otherwise it shows the
 * purchase prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour {
	public string stage;
	public GameObject levelScrollView;
	int price;
	public GameObject theLock;
	// Use this for initialization
	void Start () {
		price = GameState.instance.stagePrice (stage);
		theLock.GetComponentInChildren<DigitLabel> ().updateLabel (price);
		this.updateLock ();
		// Reopens the level list of the stage last chosen, so returning to this scene lands back
		// inside it.
		if (GameState.instance.currentStage == stage && levelScrollView != null) {
			this.onClick();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void updateLock()
	{
		if (GameState.instance.stageOpened (stage)) {
			theLock.SetActive(false);
			this.GetComponent<Button>().interactable = true;
		}
	}

	void OnEnable()
	{
		GameState.instance.gameStateUpdated += this.updateLock;
	}
	
	void OnDisable()
	{
		GameState.instance.gameStateUpdated -= this.updateLock;
	}

	public void onClick()
	{
		GameState.instance.currentStage = this.stage;
		GameManager.instance.showStory ();
		if (GameState.instance.stageOpened(stage)) {
			if (levelScrollView != null) {
				levelScrollView.SetActive (true);
				GetComponentInParent<ScrollRect> ().gameObject.SetActive (false);
			} else {
				GameManager.instance.playLevel (this.stage, 1);
			}
		} else {
			GameManager.instance.showPurchasePrompt (stage, 1, price);
		}
	}
}
