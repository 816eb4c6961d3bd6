/*
 * MonoBehaviour that drives the menu-side actions. Awake makes sure an audio manager exists and
 * caches the GameState singleton. While the component is enabled it listens for store purchases so
 * that open shop screens close. Public handlers store the chosen stage and level, load scenes,
 * place the shop prefab under the canvas, and open gates or buy goods through GameState, showing
 * the shop when a purchase does not go through.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using Soomla.Store;

public class GameManager : MonoBehaviour {

	private GameState gs = null;

	public Canvas canvas;
	public GameObject audioManagerPrefab;
	public GameObject shopPrefab;
	public PurchasePrompt purchasePrompt;

	public GameObject loadingScreen;

	public GameObject storyPanel;
	/// <summary>
	/// Every access searches the scene with FindObjectOfType, so it costs a scene search each time
	/// and returns null when no GameManager is loaded.
	/// </summary>
	public static GameManager instance 
	{ 
		get
		{
			return FindObjectOfType<GameManager>();
		}
	}

	// Use this for initialization
	void Awake () {
		// An audio manager is instantiated only when none is registered, so this Awake adds at
		// most one.
		if (AudioManager.instance == null) {
			Instantiate (audioManagerPrefab);
		}
		gs = GameState.instance;
	}

	void Start () {
		// Overwrites any canvas assigned in the inspector with the first Canvas found;
		// OnItemPurchased and showShop both depend on this field.
		canvas = FindObjectOfType<Canvas>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region Menu callback

	/// <summary>
	/// Any purchase event closes every ShopScreen under the canvas, whichever item was bought.
	/// </summary>
	public void OnItemPurchased(PurchasableVirtualItem pvi, string payload){
		ShopScreen [] screens = canvas.GetComponentsInChildren<ShopScreen>();
		foreach(ShopScreen ss in screens){
			ss.close();
		}
	}

	#endregion

	#region iAP callback

	void OnEnable()
	{
		StoreEvents.OnItemPurchased += OnItemPurchased;
	}
	
	void OnDisable()
	{
		StoreEvents.OnItemPurchased -= OnItemPurchased;
	}
	
	#endregion

	#region Game calls

	public void playLevel(string stage, int level){
		// Stage and level go into GameState before loading, because scene loading does not pass
		// them along.
		gs.currentStage = stage;
		gs.currentLevel = level;
		
		loadingScreen.SetActive(true);
		// The loading screen appears at once, and the Gameplay scene loads 1.5 seconds later in
		// loadGamePlay.
		StartCoroutine(loadGamePlay());
	}

	IEnumerator loadGamePlay(){
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Gameplay");
	}

	public void showShop(){
		GameObject go = Instantiate (shopPrefab) as GameObject;

		// Parenting to the canvas, then using scale one and zero offsets, stretches the shop to
		// fill the canvas.
		go.GetComponent<RectTransform>().SetParent(canvas.transform);
		go.GetComponent<RectTransform>().localScale = Vector3.one;
		go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
	}

	public void backToStageScene(){
		Application.LoadLevel("Stages");
	}

	public void showPurchasePrompt(string stage, int level, int price){
		purchasePrompt.show(stage, level, price);
	}

	public void purchaseLevel(string stage, int level){
		bool bPurchased = false;
		// Level 1 or lower opens the stage world's own gate; higher levels open the gate of inner
		// world level - 1, so level 3 uses index 2.
		if(level <= 1){
			bPurchased = gs.GetWorld(stage).Gate.Open();
		}else{
			bPurchased = gs.GetWorld(stage, level).Gate.Open();
		}

		// When Open reports false, the prompt stays open and the shop is shown instead.
		if(bPurchased){
			purchasePrompt.gameObject.SetActive(false);
		}else{
			showShop ();
		}
	}

	public void purchaseFriend(int friend){
		try{
			// Only InsufficientFundsException is caught: it opens the shop and leaves the prompt
			// visible. Any other exception propagates out of this method.
			StoreInventory.BuyItem(gs.friendGood(friend).ItemId);
		}catch(InsufficientFundsException){
			showShop();
			return;
		}
		
		purchasePrompt.gameObject.SetActive(false);
	}

	public void moreGames(){
		Application.OpenURL("market://search?q=pub:3+Piggy");
	}

	public void loadURL(string url){
		Application.OpenURL(url);
	}

	public void showStory(){
		// The story panel appears only once and only on STAGE1; the flag is saved through
		// GameState.storyShown.
		if (!gs.storyShown && gs.currentStage == "STAGE1") {
			storyPanel.SetActive(true);
			gs.storyShown = true;
		}
	}
	#endregion
}
