/*
 * Defines the store catalogue: one coin currency, coin packs bought through the market, goods
 * priced in coins, rewards and one category, which the store reads through the IStoreAssets
 * getters. A bought pack credits its coin amount through the store. OnItemPurchased adds potions
 * or VIP on top of that according to the pack, but only after registerEvents has subscribed it.
 * potionsForPack is the shared table of bonus potions, used both for granting them and for
 * display.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using Soomla;


public class IAPAssets : IStoreAssets {

	/// <summary>
	/// Static fields are initialised before any instance is built, so the three rewards exist here,
	/// and each gets an activation limit of zero.
	/// </summary>
	public IAPAssets()
	{
		FB_REWARD.Schedule.ActivationLimit = 0;
		DAILY_POTION.Schedule.ActivationLimit = 0;
		DAILY_COIN.Schedule.ActivationLimit = 0;
	}

	// virtual currencies
	public static VirtualCurrency COIN = new VirtualCurrency("Coin", "The game's currency", "coin");

	// packs
	public static VirtualCurrencyPack PACK_1M = new VirtualCurrencyPack("1M Pack", "1M Coins, 10 Potions", "pack_1m", 1000000, COIN.ItemId, new PurchaseWithMarket("pack_1m", 0.99));
	/// <summary>
	/// Each pack pays its coin amount into COIN, and its market product id matches its item id.
	/// </summary>
	public static VirtualCurrencyPack PACK_3M = new VirtualCurrencyPack("3M Pack", "3M Coins, 22 Potions", "pack_3m", 3000000, COIN.ItemId, new PurchaseWithMarket("pack_3m", 1.99));
	public static VirtualCurrencyPack PACK_10M = new VirtualCurrencyPack("10M Pack", "10M Coins, VIP", "pack_10m", 10000000, COIN.ItemId, new PurchaseWithMarket("pack_10m", 3.99));
	public static VirtualCurrencyPack PACK_20M = new VirtualCurrencyPack("20M Pack", "20M Coins, VIP", "pack_20m", 20000000, COIN.ItemId, new PurchaseWithMarket("pack_20m", 6.99));
	public static VirtualCurrencyPack PACK_35M = new VirtualCurrencyPack("25M Pack", "35M Coins, VIP", "pack_35m", 35000000, COIN.ItemId, new PurchaseWithMarket("pack_35m", 9.99));
	public static VirtualCurrencyPack PACK_50M = new VirtualCurrencyPack("50M Pack", "50M Coins, VIP", "pack_50m", 50000000, COIN.ItemId, new PurchaseWithMarket("pack_50m", 12.99));
	/// <summary>
	/// These three use the reserved Android test product id, which Google Play answers without a
	/// real charge.
	/// </summary>
	public static VirtualCurrencyPack ANDROID_PURCHASED = new VirtualCurrencyPack("10M Test Pack", "10M", "android.test.purchased", 10000000, COIN.ItemId, new PurchaseWithMarket("android.test.purchased", 6.99));
	public static VirtualCurrencyPack ANDROID_CANCELED = new VirtualCurrencyPack("10M Test Pack", "10M", "android.test.purchased", 10000000, COIN.ItemId, new PurchaseWithMarket("android.test.purchased", 6.99));
	public static VirtualCurrencyPack ANDROID_REFUNDED = new VirtualCurrencyPack("10M Test Pack", "10M", "android.test.purchased", 10000000, COIN.ItemId, new PurchaseWithMarket("android.test.purchased", 6.99));
	
	
	
	// goods
	public static VirtualGood VIP = new LifetimeVG("VIP", "Unlimited potion", "VIP"  ,new PurchaseWithVirtualItem(COIN.ItemId, 0));
	/// <summary>
	/// VIP and POTION cost zero coins. A single-use good keeps a count, while a lifetime good is
	/// either owned or not.
	/// </summary>
	public static VirtualGood POTION = new SingleUseVG("Potion", "Potion for continue a game", "POTION"  ,new PurchaseWithVirtualItem(COIN.ItemId, 0));
	
	/// <summary>
	/// Lifetime goods, each bought once with coins, priced from 100000 up to 10000000.
	/// </summary>
	public static VirtualGood CONTACT_5 = new LifetimeVG("", "Lui", "CONTACT_5"  ,new PurchaseWithVirtualItem(COIN.ItemId, 100000));
	public static VirtualGood CONTACT_6 = new LifetimeVG("", "Cao", "CONTACT_6"  ,new PurchaseWithVirtualItem(COIN.ItemId, 1000000));
	public static VirtualGood CONTACT_7 = new LifetimeVG("", "Sun", "CONTACT_7"  ,new PurchaseWithVirtualItem(COIN.ItemId, 5000000));
	public static VirtualGood CONTACT_8 = new LifetimeVG("", "Zhug", "CONTACT_8"  ,new PurchaseWithVirtualItem(COIN.ItemId, 10000000));
	
	/// <summary>
	/// Single-use goods priced in coins. Within each stage the price rises with the number, e.g.
	/// 50000 for 1_2 up to 2000000 for 1_6.
	/// </summary>
	public static VirtualGood GATE_STAGE1_2 = new SingleUseVG("", "", "GATE_STAGE1_2"  ,new PurchaseWithVirtualItem(COIN.ItemId, 50000));
	public static VirtualGood GATE_STAGE1_3 = new SingleUseVG("", "", "GATE_STAGE1_3"  ,new PurchaseWithVirtualItem(COIN.ItemId, 100000));
	public static VirtualGood GATE_STAGE1_4 = new SingleUseVG("", "", "GATE_STAGE1_4"  ,new PurchaseWithVirtualItem(COIN.ItemId, 400000));
	public static VirtualGood GATE_STAGE1_5 = new SingleUseVG("", "", "GATE_STAGE1_5"  ,new PurchaseWithVirtualItem(COIN.ItemId, 1000000));
	public static VirtualGood GATE_STAGE1_6 = new SingleUseVG("", "", "GATE_STAGE1_6"  ,new PurchaseWithVirtualItem(COIN.ItemId, 2000000));
	public static VirtualGood GATE_STAGE2 = new SingleUseVG("", "", "GATE_STAGE2"  ,new PurchaseWithVirtualItem(COIN.ItemId, 10000000));
	
	public static VirtualGood GATE_STAGE2_2 = new SingleUseVG("", "", "GATE_STAGE2_2"  ,new PurchaseWithVirtualItem(COIN.ItemId, 100000));
	public static VirtualGood GATE_STAGE2_3 = new SingleUseVG("", "", "GATE_STAGE2_3"  ,new PurchaseWithVirtualItem(COIN.ItemId, 200000));
	public static VirtualGood GATE_STAGE2_4 = new SingleUseVG("", "", "GATE_STAGE2_4"  ,new PurchaseWithVirtualItem(COIN.ItemId, 500000));
	public static VirtualGood GATE_STAGE2_5 = new SingleUseVG("", "", "GATE_STAGE2_5"  ,new PurchaseWithVirtualItem(COIN.ItemId, 1500000));
	public static VirtualGood GATE_STAGE2_6 = new SingleUseVG("", "", "GATE_STAGE2_6"  ,new PurchaseWithVirtualItem(COIN.ItemId, 3000000));


	
	/// <summary>
	/// These rewards read COIN.ItemId and POTION.ItemId. Static fields initialise in file order, so
	/// they must stay below both declarations.
	/// </summary>
	public static Reward FB_REWARD =new VirtualItemReward("FB_REWARD"	,"Facebook Sharing Reward"	,COIN.ItemId,200000);
	public static Reward INSTALL_REWARD =new VirtualItemReward("INSTALL_REWARD"	,"Installation Reward"	,POTION.ItemId	,10);
	public static Reward DAILY_POTION =new VirtualItemReward("FB_REWARD"	,"Facebook Sharing Reward"	,POTION.ItemId,1);
	public static Reward DAILY_COIN =new VirtualItemReward("FB_REWARD"	,"Facebook Sharing Reward"	,COIN.ItemId	,100000);
	
	/// <summary>
	/// Only VIP and POTION are grouped, so the gates and contacts belong to no category.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>(new string[] {VIP.ItemId, POTION.ItemId}));
	
	// IStoreAssets
	
	/** (cnt.) 
	 * see parent.
	 */
	public int GetVersion() {
		return 5;
	}
	
	/** (cnt.) 
	 * see parent.
	 */
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{COIN};
	}
	
	/** (cnt.) 
	 * see parent.
	 */
	public VirtualGood[] GetGoods() {
		// Every good declared above appears here.
		return new VirtualGood[]{VIP, POTION,
			GATE_STAGE1_2,GATE_STAGE1_3,GATE_STAGE1_4,GATE_STAGE1_5,GATE_STAGE1_6,GATE_STAGE2,
			GATE_STAGE2_2,GATE_STAGE2_3,GATE_STAGE2_4,GATE_STAGE2_5,GATE_STAGE2_6,
			CONTACT_5,CONTACT_6,CONTACT_7,CONTACT_8
		};
	}
	
	/** (cnt.) 
	 * see parent.
	 */
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// All nine packs are listed, the three test entries included.
		return new VirtualCurrencyPack[]{PACK_1M, PACK_3M, PACK_10M, PACK_20M, PACK_35M, PACK_50M,
			ANDROID_PURCHASED, ANDROID_CANCELED, ANDROID_REFUNDED};
	}
	
	
	/** (cnt.) 
	 * see parent.
	 */
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
	
	
	// static methods
	public static int potionsForPack(string itemId)
	{
		// Bonus potions per pack: 10 for pack_1m, 22 for pack_3m and 0 for any other id, e.g.
		// pack_10m.
		if (itemId == PACK_1M.ItemId)
			return 10;
		if (itemId == PACK_3M.ItemId)
			return 22;
		return 0;
	}
	
	/// <summary>
	/// Runs for every purchase once subscribed. The 1M and 3M packs add 10 or 22 potions, and the
	/// 10M to 50M packs add one VIP. Any other item, such as a coin-bought good or a test pack,
	/// adds nothing beyond what the store itself credits.
	/// </summary>
	public void OnItemPurchased(PurchasableVirtualItem item, string payload){
		if(item.ItemId == PACK_1M.ItemId || item.ItemId == PACK_3M.ItemId)
		{
			StoreInventory.GiveItem(POTION.ItemId, potionsForPack(item.ItemId));
		}
		else if(item.ItemId == PACK_10M.ItemId || item.ItemId == PACK_20M.ItemId || item.ItemId == PACK_35M.ItemId || item.ItemId == PACK_50M.ItemId)
		{
			StoreInventory.GiveItem(VIP.ItemId, 1);
		}
	}
	
	/// <summary>
	/// Splash calls this right after SoomlaStore.Initialize. Calling it twice would subscribe the
	/// handler twice and grant the bonuses twice per purchase.
	/// </summary>
	public void registerEvents()
	{
		StoreEvents.OnItemPurchased += OnItemPurchased;
	}
	public void unRegisterEvents()
	{
		StoreEvents.OnItemPurchased -= OnItemPurchased;
	}
}
