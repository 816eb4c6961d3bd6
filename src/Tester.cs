/*
 * Debug hooks for resetting and forcing game state by hand. test clears prefs and then sets fixed
 * balances. Other methods clear the saved reward dates and the story flag, load a test scene, and
 * log in, log out or post a story on Facebook.
 */
using UnityEngine;
using Soomla;
using Soomla.Profile;

public class Tester : MonoBehaviour {
	public Texture2D texture;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void test(){
		GameState.instance.DeleteAll();

		GameState gs = GameState.instance;

		// setCoins and setPotions replace the whole balance, so the result is exactly these
		// values.
		gs.setCoins(10000000);
		gs.setPotions(10);
		gs.setVIP(false);
	}

	public void testRemoveSharedDate(){
		// An empty string makes both hasFBSharedToday and giveDailyReward treat the reward as not
		// yet taken today.
		KeyValueStorage.SetValue("jallania.fb_shared_date", string.Empty);
		KeyValueStorage.SetValue("jallania.login_date", string.Empty);
	}

	public void showComic(){
		GameState.instance.storyShown = false;
	}

	public void testQ(){
		Application.LoadLevel("QuestionTest");
	}

	public void logout(){
		SoomlaProfile.Logout(Provider.FACEBOOK);
	}

	public void testShare(){
		// The first call only logs in, so a later call is needed to post the story.
		if(!SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)){
			SoomlaProfile.Login(Provider.FACEBOOK, string.Empty, null);
		}else{
			// The empty payload does not match the "fbsharing" check in
			// GameState.OnSocialActionFinished, so this post gives no reward.
			SoomlaProfile.UpdateStory(Provider.FACEBOOK, "This is the story. This is the story. This is the story. @jallania", "Story Title",
	            				"Caption grey text", "Descriptions", "http://facebook.com/jallania", "http://jallania.example/apps/jallaNia%20Apps.hyperesources/02_apps_main.png", string.Empty, null);
		}
	}
}
