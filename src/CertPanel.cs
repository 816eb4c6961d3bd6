/*
 * Shows the result certificate for the current stage and level and offers a Facebook share. The
 * caller runs showChops with the number of correct answers; it reveals one chop per answer and
 * fireworks at 15 or more. While enabled, the panel listens to profile events so the waiting
 * fbPanel closes on any social-action or login outcome. GameState's fbShared event opens the coin
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Soomla.Profile;

public class CertPanel : MonoBehaviour {
	public Image cert;
	public Image text;
	public GameObject[] chops;
	public GameObject fireworks;
	public GameObject fbCoinPanel;
	public GameObject fbButton;
	public GameObject fbMsg;
	public GameObject fbPanel;
	public GameObject effect;
	public AudioClip failedAudio;
	private int score;

	private GameState gs = GameState.instance;

	public string fbStory = "STORY";
	public string fbName = "NAME";
	public string fbCaption = "CAPTION";
	public string fbLink = "http://facebook.com/jallania";
	public string fbImg = "http://jallania.example/apps/jallaNia%20Apps.hyperesources/02_apps_main.png";

	// Use this for initialization
	void Start () {
		// Sprite names join stage and level, so stage CNY2015 at level 2 loads Cert_CNY2015 and
		// Cert_CNY2015.2.
		cert.sprite = Resources.Load<Sprite>("Cert_" + gs.currentStage);
		text.sprite = Resources.Load<Sprite>("Cert_" + gs.currentStage + "." + gs.currentLevel);
		if(gs.hasFBSharedToday()){
			fbMsg.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		GameState.instance.fbShared += showFBCoinPanel;
		ProfileEvents.OnSocialActionFailed += OnSocialActionFailed;
		ProfileEvents.OnSocialActionFinished += OnSocialAction;
		ProfileEvents.OnSocialActionStarted += OnSocialAction;
		ProfileEvents.OnSocialActionCancelled += OnSocialAction;
		ProfileEvents.OnLoginFailed += OnLoginFailed;
		ProfileEvents.OnLoginCancelled += OnLoginFailed;
	}

	void OnDisable() {
		GameState.instance.fbShared -= showFBCoinPanel;
		ProfileEvents.OnSocialActionFailed -= OnSocialActionFailed;
		ProfileEvents.OnSocialActionFinished -= OnSocialAction;
		ProfileEvents.OnSocialActionStarted -= OnSocialAction;
		ProfileEvents.OnSocialActionCancelled -= OnSocialAction;
		ProfileEvents.OnLoginFailed -= OnLoginFailed;
		ProfileEvents.OnLoginCancelled -= OnLoginFailed;
	}

	public IEnumerator showChops(int corrected){
		score = corrected;
		// A score of zero hides the share button, message and effect, and plays failedAudio
		// through this object's AudioSource.
		if(score==0){
			fbButton.SetActive(false);
			fbMsg.SetActive(false);
			effect.SetActive(false);
			audio.clip = failedAudio;
			audio.Play();
		}
		yield return new WaitForSeconds(0.8f);
		// chops must hold at least corrected entries. After a 0.8 s pause, each chop appears 0.1 s
		// after the previous one.
		for(int i=0;i<corrected;i++){
			yield return new WaitForSeconds(0.1f);
			chops[i].SetActive(true);
		}
		if(corrected>=15){
			yield return new WaitForSeconds(1f);
			fireworks.SetActive(true);
		}
	}

	public void showFBCoinPanel(){
		fbCoinPanel.SetActive(true);
		fbMsg.SetActive(false);
	}

	public void OnShareClick(){
		// Starting by name lets StopCoroutine with the same name end an earlier share still
		// waiting for login, so repeated taps leave one share running.
		StopCoroutine("fbShare");
		StartCoroutine("fbShare");
	}
	
	public IEnumerator fbShare(){
		fbPanel.SetActive(true);
		if (!Soomla.Profile.SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
			Soomla.Profile.SoomlaProfile.Login(Provider.FACEBOOK, string.Empty);

		// Polls every half second and goes on to post only once the provider reports a login.
		while (!Soomla.Profile.SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
			yield return new WaitForSeconds(0.5f);
		}

		// The image name joins stage, level and score with underscores, so stage CNY2015, level 2
		// and score 10 end in CNY2015_2_10.png.
		fbImg = "http://www.jallania.example/apps/com.jallania.thinktank2/fb/" + gs.currentStage + "_"+gs.currentLevel + "_" + score + ".png";
		Soomla.Profile.SoomlaProfile.UpdateStory(Provider.FACEBOOK, fbStory, fbName, fbCaption, string.Empty, fbLink, fbImg, "fbsharing");
	}

	public void OnSocialActionFailed(Provider p, SocialActionType s, string a, string b) {
		fbPanel.SetActive(false);
	}

	/// <summary>
	/// One handler serves the finished, started and cancelled events, so even the start of the
	/// action closes the panel.
	/// </summary>
	public void OnSocialAction(Provider p, SocialActionType s, string a) {
		fbPanel.SetActive(false);
	}

	public void OnLoginFailed(Provider p, string a, string b) {
		fbPanel.SetActive(false);
	}

	/// <summary>
	/// This overload matches the login-cancelled signature, while the three-argument one matches
	/// login-failed.
	/// </summary>
	public void OnLoginFailed(Provider p, string a) {
		fbPanel.SetActive(false);
	}
}
