/*
 * Shows the banner on entry and handles the return button. From the stage list it leaves for the
 * main menu; otherwise it closes every tagged level list and shows the stage list again.
 */
using UnityEngine;

public class StagesScene : MonoBehaviour {
	public GameObject StagesScrollView;
	public GameObject storyPanel;

	public string MainmenuLevel = "Mainmenu";
	public string LevelScrollViewTag = "LevelScrollView";
	// Use this for initialization
	void Start () {
		AdMob.instance.showBanner (true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onReturnClick()
	{
		if (StagesScrollView.activeSelf)
			Application.LoadLevel (MainmenuLevel);
		else {
			GameObject[] views= GameObject.FindGameObjectsWithTag(LevelScrollViewTag);
			foreach(GameObject go in views)
				go.SetActive(false);
			StagesScrollView.SetActive(true);
		}
	}
}
