/*
 * Lazily created singleton over the Soomla store, level-up and profile state, plus a few saved
 * string flags. The constructor subscribes to the currency-balance, good-balance, gate-opened and
 * social-action events. It passes the first three on as gameStateUpdated so the UI can refresh. It
 * also builds the world tree and looks up gates, prices, scores and friends by stage name and
 * 1-based level. Daily login rewards and once-a-day share rewards compare dates stored as yyyyMMdd
 * integers.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Profile;
using Soomla.Levelup;

public class GameState {
	
	#region Global Consts

	public delegate void GameStateUpdated();
	/// <summary>
	/// Both events start with an empty delegate, so raising them with no outside subscribers does
	/// not throw a NullReferenceException.
	/// </summary>
	public event GameStateUpdated gameStateUpdated = new GameStateUpdated(delegate() {
	});

	public delegate void FBShared();
	public event FBShared fbShared = new FBShared(delegate() {
	});

	private static GameState _instance;

	#endregion

	/// <summary>
	/// Each construction adds handlers to static events, and the instance property creates at most
	/// one GameState.
	/// </summary>
	public GameState() {
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		LevelUpEvents.OnGateOpened += onGateOpened;
		
		ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
	}

	public static GameState instance {
		get {
			if (_instance == null) {
				_instance = new GameState();
			}
			return _instance;
		}
	}

	#region Social callback

	public bool hasFBSharedToday(){
		// Formatting as yyyyMMdd makes later days larger integers, so a plain less-than compares
		// days.
		int today = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));
		string shareDate = KeyValueStorage.GetValue("jallania.fb_shared_date");
		
		// A missing or empty stored date counts as not shared, and so does a stored date before
		// today. A non-numeric value makes Convert.ToInt32 throw a FormatException.
		if(shareDate == null || shareDate.Length == 0 || System.Convert.ToInt32(shareDate) < today)
			return false;
		
		return true;
	}
	
	public void OnSocialActionFinished(Provider provider, SocialActionType actionType, string userPayload) {
		// Only a story update whose payload is "fbsharing" can earn the reward.
		if (actionType == SocialActionType.UPDATE_STORY  && userPayload == "fbsharing") {
			if(!hasFBSharedToday()){
				IAPAssets.FB_REWARD.Give ();
				fbShared();

				// The date is saved after the reward is given, so further shares on the same day
				// are ignored by the check above.
				KeyValueStorage.SetValue("jallania.fb_shared_date", System.DateTime.Now.ToString("yyyyMMdd"));
			}
		}
	}
	
	#endregion

	#region Soomla Levelup callbacks
	public void onGateOpened(Gate g){
		// A gate opening is passed on to the UI in the same way as a balance change.
		gameStateUpdated();
	}
	#endregion

	#region Soomla store callbacks
	/**
   * Triggered whenever currency balance is changed.
   */
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		gameStateUpdated();
	}
	
	/**
   * Triggered whenever a good balance is changed.
   */
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
		gameStateUpdated();
	}
	#endregion
	
	public void DeleteAll() {
		PlayerPrefs.DeleteAll();
	}
	
	public bool giveDailyReward(){
		int today = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));
		string loginDate = KeyValueStorage.GetValue("jallania.login_date");
		
		// The same date rule as sharing applies here. VIP players get the daily coin reward and
		// others get the daily potion. The method returns true only when a reward was given.
		if(loginDate == null || loginDate.Length == 0 || System.Convert.ToInt32(loginDate) < today){
			if(isVIP){
				IAPAssets.DAILY_COIN.Give();
			}else {
				IAPAssets.DAILY_POTION.Give();
			}
			
			KeyValueStorage.SetValue("jallania.login_date", today.ToString());
			
			return true;
		}	
		
		return false;
	}

	#region Soomla Levelup
	/// <summary>
	/// Builds a root "main" world with three inner worlds in this order: STAGE1 and STAGE2, with
	/// six template levels each, and CNY2015, with one level that has no gate template.
	/// </summary>
	public World createGameWorld(){
		World world = new World("main");

		World cny2015world = new World("CNY2015");

		World s1World = new World("STAGE1");
		World s2World = new World("STAGE2");
		PurchasableGate randomGate = new PurchasableGate("GATETEMPLATE", "");
		Score record = new Score("SCORETEMPLATE");
		cny2015world.BatchAddLevelsWithTemplates(1, null, record, null);
		
		s1World.BatchAddLevelsWithTemplates(6, randomGate, record, null);

		// Each stage's first level is left ungated. Indices 1 to 5, which are levels 2 to 6, each
		// have their template gate tied to that level's own purchase item.
		s1World.GetInnerWorldAt(0).Gate = null;
		
		(s1World.GetInnerWorldAt(1).Gate as PurchasableGate).AssociatedItemId =IAPAssets.GATE_STAGE1_2.ItemId; 
		(s1World.GetInnerWorldAt(2).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE1_3.ItemId; 
		(s1World.GetInnerWorldAt(3).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE1_4.ItemId; 
		(s1World.GetInnerWorldAt(4).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE1_5.ItemId; 
		(s1World.GetInnerWorldAt(5).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE1_6.ItemId;
		
		// STAGE2 gets a purchasable gate on the stage itself; STAGE1 gets no stage gate here.
		s2World.Gate = new PurchasableGate("STAGE2", IAPAssets.GATE_STAGE2.ItemId);
				
		s2World.BatchAddLevelsWithTemplates(6, randomGate, record, null);
		
		s2World.GetInnerWorldAt(0).Gate = null;
		
		(s2World.GetInnerWorldAt(1).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE2_2.ItemId; 
		(s2World.GetInnerWorldAt(2).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE2_3.ItemId;
		(s2World.GetInnerWorldAt(3).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE2_4.ItemId;
		(s2World.GetInnerWorldAt(4).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE2_5.ItemId;
		(s2World.GetInnerWorldAt(5).Gate as PurchasableGate).AssociatedItemId = IAPAssets.GATE_STAGE2_6.ItemId;
		
		world.AddInnerWorld(s1World);
		world.AddInnerWorld(s2World);
		world.AddInnerWorld(cny2015world);
		
		return world;

	}
	#endregion

	public bool isMute {
		set {
			Debug.Log("set mute:" + value);
			KeyValueStorage.SetValue("jallania.mute", value ? "yes" : "no");
		}
		get {
			string mute = KeyValueStorage.GetValue("jallania.mute");
			// Only an exact "yes" counts as muted; a missing key or any other value reads as not
			// muted.
			if (mute != null && mute == "yes") {
				return true;
			}
			
			return false;
		}
	}
	
	#region Stage

	/// <summary>
	/// currentStage and currentLevel are plain fields set by GameManager.playLevel; they are not
	/// saved.
	/// </summary>
	public string currentStage = string.Empty;

	public Soomla.Levelup.World GetWorld(string stage){
		return SoomlaLevelUp.GetWorld (stage);
	}

	public Soomla.Levelup.World GetWorld(string stage, int level){
		// Levels are 1-based, so level 1 maps to inner world 0.
		return SoomlaLevelUp.GetWorld (stage).GetInnerWorldAt(level - 1);
	}

	#endregion

	#region Story
	public bool storyShown {
		set {
			KeyValueStorage.SetValue("jallania.storyshown", value ? "yes" : "no");
		}
		get {
			string storyShown = KeyValueStorage.GetValue("jallania.storyshown");
			if (storyShown != null && storyShown == "yes") {
				return true;
			}
			
			return false;
		}
	}
	#endregion

	public float coinMultiplier = 1.0f;

	#region IAP

	public int coins {
		get{
			return StoreInventory.GetItemBalance(IAPAssets.COIN.ItemId);
		}
	}

	public void addCoins(int value){
		// Zero and negative amounts are ignored.
		if(value <= 0)
			return;
		
		StoreInventory.GiveItem(IAPAssets.COIN.ItemId, value);
	}
	
	public void setCoins(int value) {
		// The whole current balance is taken first and then the new value is given. For example,
		// 40 coins with setCoins(100) takes 40 and gives 100, leaving 100.
		StoreInventory.TakeItem(IAPAssets.COIN.ItemId, coins);
		StoreInventory.GiveItem(IAPAssets.COIN.ItemId, value);
	}
	
	public int potions {
		get{
			return StoreInventory.GetItemBalance(IAPAssets.POTION.ItemId);
		}
	}

	public void addPotions(int value){
		if(value <= 0)
			return;
		
		StoreInventory.GiveItem(IAPAssets.POTION.ItemId, value);
	}
	
	public void usePotion(){
		StoreInventory.TakeItem (IAPAssets.POTION.ItemId, 1);
	}
	
	public void setPotions(int value) {
		StoreInventory.TakeItem(IAPAssets.POTION.ItemId, potions);
		StoreInventory.GiveItem(IAPAssets.POTION.ItemId, value);
	}
	
	public bool isVIP {
		get{
			// Any positive balance of the VIP item counts as VIP.
			return StoreInventory.GetItemBalance(IAPAssets.VIP.ItemId) > 0;
		}
	}
	
	public void setVIP(bool value){
		if(value){
			StoreInventory.GiveItem(IAPAssets.VIP.ItemId, 1);
		}else{
			StoreInventory.TakeItem(IAPAssets.VIP.ItemId, 1);
		}
	}
	
	public int stagePrice(string stage){
		Gate g = GetWorld(stage).Gate;
		// The exact type comparison means a missing gate, or any gate type other than
		// PurchasableGate, gives a price of 0.
		if(g != null && g.GetType() == typeof(PurchasableGate)){
			string id = (g as PurchasableGate).AssociatedItemId;	
			return virtualGoodPrice(id);
		}
		return 0;
	}

	public int levelPrice(string stage, int level){
		Gate g = GetWorld(stage, level).Gate;
		if(g != null && g.GetType() == typeof(PurchasableGate)){
			string id = (g as PurchasableGate).AssociatedItemId;	
			return virtualGoodPrice(id);
		}
		return 0;
	}

	public int virtualGoodPrice(string id){
		// The item must be a VirtualGood bought with a virtual item; otherwise a cast yields null
		// and the member access throws.
		return ((StoreInfo.GetItemByItemId(id) as VirtualGood).PurchaseType as PurchaseWithVirtualItem).Amount;
	}

	public bool stageOpened(string stage){
		return SoomlaLevelUp.GetWorld (stage).CanStart ();
	}

	public bool levelOpened(string stage, int level){
		return SoomlaLevelUp.GetWorld (stage).GetInnerWorldAt(level - 1).CanStart ();
	}

	public void unlockStage(string stage){
		SoomlaLevelUp.GetWorld (stage).Gate.Open ();
	}

	public void unlockLevel(string stage, int level){
		this.GetWorld (stage, level).Gate.Open ();
	}

	public int currentLevel = 0;

	public int getLevelRecord(string stage, int level){
		// The record is converted to int and clamped at 0, so a negative record reads as 0.
		int v = System.Convert.ToInt32(this.GetWorld (stage, level).GetSingleScore ().Record);
		return Mathf.Max(0, v);
	}

	public void setLevelScore(string stage, int level, int score){
		// The score is set before ResetScores(true) runs, so the reset acts on the value just
		// stored.
		this.GetWorld (stage, level).SetSingleScoreValue (score);
		this.GetWorld (stage, level).ResetScores (true);
	}

	public VirtualGood friendGood(int f){
		VirtualGood g = null;

		// Only friends 5 to 8 map to a good; any other number returns null.
		switch (f) {
			case 5:
				g = IAPAssets.CONTACT_5;
				break;		
			case 6:
				g = IAPAssets.CONTACT_6;
				break;		
			case 7:
				g = IAPAssets.CONTACT_7;
				break;
			case 8:
				g = IAPAssets.CONTACT_8;
				break;
		}

		return g;
	}

	public bool friendOpened(int f){
		// Friends 4 and below are always open. Numbers above 8 get a null good from friendGood,
		// and reading its ItemId throws.
		if (f <= 4)
			return true;

		return StoreInventory.GetItemBalance(friendGood (f).ItemId) > 0;
	}

	public void unlockFriend(int f){
		VirtualGood g = friendGood (f);

		// Numbers without a good are skipped. BuyItem can throw InsufficientFundsException, which
		// GameManager.purchaseFriend catches.
		if(g != null){
			StoreInventory.BuyItem(g.ItemId);
		}
	}

	#endregion
	
}
