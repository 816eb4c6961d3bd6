/*
 * Drives one level-select button: it shows the level's price, a lock and the player's record, and
 * refreshes whenever GameState raises gameStateUpdated while the button is enabled. Clicking an
 * opened level plays it, and clicking any other level shows the purchase prompt with the price
 * read in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public int level;
	public string stage = string.Empty;
	int price;
	public GameObject whitePig;
	public GameObject goldPig;
	public GameObject priceTag;
	public GameObject lockPanel;

	GameState gs = GameState.instance;

	// Use this for initialization
	void Start () {
		price = GameState.instance.levelPrice (this.stage, this.level);
		priceTag.GetComponentInChildren<DigitLabel> ().updateLabel (price);
		this.stateUpdated ();
	}

	void stateUpdated()
	{
		if (this.gs.levelOpened (this.stage, this.level)) {
			this.priceTag.SetActive(false);
			this.lockPanel.SetActive(false);
			this.GetComponent<Button>().interactable = true;
		} else {
			// Level 1, or the level right after an opened one, becomes clickable with its price
			// tag pulsing; e.g. level 3 stays locked until level 2 is opened.
			if(this.level <= 1 || this.gs.levelOpened(this.stage, this.level -1))
			{
				this.lockPanel.SetActive(false);
				this.GetComponent<Button>().interactable = true;
				// Stopping first keeps repeated state updates from stacking several pulse loops on
				// the same tag.
				StopCoroutine("startScaling");
				this.priceTag.GetComponent<RectTransform>().localScale = Vector3.one;
				if(this.priceTag.activeSelf)
				{
					StartCoroutine("startScaling");
				}
			}
		}
		int record = this.gs.getLevelRecord (this.stage, this.level);
		whitePig.GetComponentsInChildren<Text> (true)[0].text = "x" + record;

		if (record >= 15) {
			goldPig.SetActive(true);
			whitePig.SetActive(false);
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
	
	public void onClick()
	{
		if (this.gs.levelOpened (this.stage, this.level)) {
			GameManager.instance.playLevel (this.stage, this.level);
		} else {
			GameManager.instance.showPurchasePrompt (stage, this.level, this.price);
		}
	}
	
	IEnumerator startScaling()
	{
		Transform t = priceTag.GetComponent<RectTransform> ();
		float speed = 1.2f;
		float s = 1f;
		while(true)
		{
			// The scale moves between 1 and 1.2 at 1/1.2 per second, so each way takes about 0.24
			// s, and speed flips sign at either bound.
			s += Time.deltaTime / speed;
			if(s > 1.2f)
			{
				s = 1.2f;
				speed *= -1;
			}
			else if(s < 1f)
			{
				s = 1f;
				speed *= -1;
			}
			
			t.localScale = new Vector3(s, s, 1);
			yield return null;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
