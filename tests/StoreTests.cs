/*
 * Exercises store packs, daily and install rewards, level, stage and friend unlocks, and Facebook
 * sharing, checking coins, potions, VIP and unlock flags read through gs. Scene builds a root with
 * a GameManager, activates it and runs one frame before returning it; Shop finds the open
 * ShopScreen under that manager's canvas. Every test calls Start directly or through Scene before
 * acting, then drives buttons, prompts, CertPanel, Tester or GameStateOverrider and checks the
 * results.
 */
using System.Linq;
using Soomla.Profile;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest {
	/// <summary>
	/// One frame after activation the manager's start-up has run, so callers can use canvas and
	/// purchasePrompt.
	/// </summary>
	static GameManager Scene() {
		Start();
		GameObject root = Root();
		GameManager gm = Manager(root);
		root.SetActive(true);
		Host.Frame();
		return gm;
	}

	static ShopScreen Shop(GameManager gm) { return gm.canvas.GetComponentInChildren<ShopScreen>(); }

	[Fact]
	public void DailyRewardOnceADayCoinsForVipAndInstallRewardOnceEver() {
		Start();
		// Right after Start the daily reward is already taken; clearing the shared date and
		// calling Start again grants it, raising potions from 11 to 12.
		Assert.False(gs.giveDailyReward());
		Tester t = new GameObject("Tester").AddComponent<Tester>();
		t.testRemoveSharedDate();
		Start();
		Assert.Equal(12, gs.potions);
		// As VIP the daily reward pays 100000 coins, from 0, instead of a potion, so potions stay
		// at 12.
		gs.setVIP(true);
		t.testRemoveSharedDate();
		Assert.True(gs.giveDailyReward());
		Assert.Equal(100000, gs.coins);
		Assert.Equal(12, gs.potions);
	}

	[Fact]
	public void ShopShowsPacksHidesBannerAndPaidPurchaseGivesBonusAndCloses() {
		GameManager gm = Scene();
		gm.shopPrefab = Prefab(typeof(ShopScreen));
		// The prefab gets three buy buttons in the order pack_1m, pack_3m, pack_10m, which the b
		// indices below rely on.
		foreach (string id in new[] { "pack_1m", "pack_3m", "pack_10m" }) Add<BuyButton>(gm.shopPrefab, b => b.itemId = id);
		AdMob.instance.showBanner(true);
		gm.showShop();
		Host.Frame();
		ShopScreen shop = Shop(gm);
		Assert.Same(gm.canvas.transform, shop.transform.parent);
		Assert.False(AdMob.instance.bannerViewShowing);
		BuyButton[] b = shop.GetComponentsInChildren<BuyButton>();
		// Expected: pack_1m shows price 0.99, 1000000 coins and 10 items; pack_3m shows 22 items
		// and pack_10m none.
		Assert.Equal(new[] { 0.99m, 1000000, 10, 22, 0 }, new[] { b[0].priceLabel, b[0].coinsLabel, b[0].itemsLabel, b[1].itemsLabel, b[2].itemsLabel }.Select(l => l.currentValue));
		// Before MarketBilling.Pays is set, a click changes neither coins nor VIP.
		b[2].OnClick();
		Assert.Equal(0, gs.coins);
		Assert.False(gs.isVIP);
		MarketBilling.Pays = true;
		// A paid pack_1m adds 1000000 coins and 10 potions, 11 to 21; on the next frame the shop
		// is gone and the banner shows again.
		b[0].OnClick();
		Assert.Equal(1000000, gs.coins);
		Assert.Equal(21, gs.potions);
		Host.Frame();
		Assert.Null(Shop(gm));
		Assert.True(AdMob.instance.bannerViewShowing);
		// pack_10m adds 10000000 coins, 1000000 to 11000000, and sets VIP.
		b[2].OnClick();
		Assert.True(gs.isVIP);
		Assert.Equal(11000000, gs.coins);
	}

	[Fact]
	public void PurchasePromptBuysLevelOrOpensShopWhenShort() {
		GameManager gm = Scene();
		PurchasePrompt pp = gm.purchasePrompt;
		gs.setCoins(60000);
		// Level 2 of STAGE1 costs 50000, so 60000 coins leave 10000 and the prompt hides.
		gm.showPurchasePrompt("STAGE1", 2, gs.levelPrice("STAGE1", 2));
		Assert.Equal(50000, pp.priceLabel.currentValue);
		pp.onConfirm();
		Assert.True(gs.levelOpened("STAGE1", 2));
		Assert.Equal(10000, gs.coins);
		Assert.False(pp.gameObject.activeSelf);
		// STAGE2 costs 10000000; with 10000 coins the confirm keeps the prompt open and opens the
		// shop instead.
		gm.showPurchasePrompt("STAGE2", 1, gs.stagePrice("STAGE2"));
		pp.onConfirm();
		Assert.False(gs.stageOpened("STAGE2"));
		Assert.Equal(10000, gs.coins);
		Assert.True(pp.gameObject.activeSelf);
		Assert.NotNull(Shop(gm));
		// This makes exactly 10000000, so the next confirm succeeds and empties the balance.
		gs.addCoins(9990000);
		pp.onConfirm();
		Assert.True(gs.stageOpened("STAGE2"));
		Assert.Equal(0, gs.coins);
		Assert.False(pp.gameObject.activeSelf);
	}

	[Fact]
	public void ShareGivesCoinsOnceADayAndFailureHidesWaitingPanel() {
		Start();
		GameObject root = Root();
		CertPanel cp = Add<CertPanel>(root);
		root.SetActive(true);
		Host.Frame();
		// The first share logs in to Facebook and pays 200000; a second share pays nothing more.
		cp.OnShareClick();
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
		Assert.Equal(200000, gs.coins);
		Assert.True(cp.fbCoinPanel.activeSelf);
		Assert.False(cp.fbPanel.activeSelf);
		cp.OnShareClick();
		Assert.Equal(200000, gs.coins);
		SoomlaProfile.Logout(Provider.FACEBOOK);
		cp.fbPanel.SetActive(true);
		// Posting the fbsharing story after logout hides fbPanel.
		SoomlaProfile.UpdateStory(Provider.FACEBOOK, "", "", "", "", "", "", "fbsharing");
		Assert.False(cp.fbPanel.activeSelf);
	}

	[Fact]
	public void TesterResetsBalancesClearsDatesStoryLogsInOutAndOpensQuestionTest() {
		Start();
		Tester t = new GameObject("Tester").AddComponent<Tester>();
		gs.setVIP(true);
		// test resets coins to 10000000 and potions to 10, clears VIP and makes the daily reward
		// available again.
		t.test();
		Assert.Equal(10000000, gs.coins);
		Assert.Equal(10, gs.potions);
		Assert.False(gs.isVIP);
		Assert.True(gs.giveDailyReward());
		string posted = null;
		ProfileEvents.OnSocialActionFinished += (p, a, s) => posted = s;
		// The first testShare only logs in; the second raises OnSocialActionFinished without
		// changing coins.
		t.testShare();
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
		Assert.Null(posted);
		t.testShare();
		Assert.Equal("", posted);
		Assert.Equal(10000000, gs.coins);
		// The story update marks today as shared; testRemoveSharedDate clears that and frees the
		// daily reward again.
		SoomlaProfile.UpdateStory(Provider.FACEBOOK, "", "", "", "", "", "", "fbsharing");
		Assert.True(gs.hasFBSharedToday());
		t.testRemoveSharedDate();
		Assert.False(gs.hasFBSharedToday());
		Assert.True(gs.giveDailyReward());
		gs.storyShown = true;
		t.showComic();
		Assert.False(gs.storyShown);
		t.logout();
		Assert.False(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
		t.testQ();
		Host.Frame();
		Assert.Equal("QuestionTest", Application.loadedLevelName);
	}

	[Fact]
	public void OverriderReadsOrWritesCoinsAndVipEachFrame() {
		Start();
		GameStateOverrider o = new GameObject("o").AddComponent<GameStateOverrider>();
		// With getValue the overrider copies coins and VIP from gs each frame; with setValue it
		// writes its own back, so the 8 added coins become 42 on the next frame.
		o.getValue = true;
		gs.setCoins(500);
		gs.setVIP(true);
		Host.Frame();
		Assert.Equal(500, o.playerCoins);
		Assert.True(o.isVIP);
		o.getValue = false;
		o.setValue = true;
		o.playerCoins = 42;
		o.isVIP = false;
		Host.Frame();
		Assert.False(gs.isVIP);
		gs.addCoins(8);
		Host.Frame();
		Assert.Equal(42, gs.coins);
	}

	[Fact]
	public void GatesPricesAndEachLevelOpensOnlyItsOwnGate() {
		Start();
		// Level 1 is free and each later level costs more; STAGE2 levels 2 and 3 cost twice their
		// STAGE1 counterparts.
		Assert.Equal(new[] { 0, 50000, 100000, 400000, 1000000, 2000000 }, Enumerable.Range(1, 6).Select(l => gs.levelPrice("STAGE1", l)));
		Assert.Equal(new[] { 0, 100000, 200000, 500000, 1500000, 3000000 }, Enumerable.Range(1, 6).Select(l => gs.levelPrice("STAGE2", l)));
		// CNY2015 costs nothing and starts open, like STAGE1 level 1.
		Assert.Equal(new[] { 0, 10000000, 0, 0 }, new[] { gs.stagePrice("STAGE1"), gs.stagePrice("STAGE2"), gs.stagePrice("CNY2015"), gs.levelPrice("CNY2015", 1) });
		Assert.True(gs.levelOpened("STAGE1", 1) && gs.stageOpened("CNY2015") && gs.levelOpened("CNY2015", 1));
		// unlockLevel charges the level price, 50000 down to 0, and opens only that level.
		gs.setCoins(50000);
		gs.unlockLevel("STAGE1", 2);
		Assert.True(gs.levelOpened("STAGE1", 2));
		Assert.False(gs.levelOpened("STAGE1", 3) || gs.levelOpened("STAGE2", 2));
		Assert.Equal(0, gs.coins);
	}

	[Fact]
	public void FriendsOneToFourFreeOthersBoughtOnceOrShopWhenShort() {
		GameManager gm = Scene();
		// Friends 1 to 4 start open; friend 5 must be bought.
		Assert.True(Enumerable.Range(1, 4).All(gs.friendOpened));
		gm.purchasePrompt.gameObject.SetActive(true);
		// Short on coins, purchaseFriend leaves friend 5 locked, keeps the prompt open and shows
		// the shop.
		gm.purchaseFriend(5);
		Assert.False(gs.friendOpened(5));
		Assert.True(gm.purchasePrompt.gameObject.activeSelf);
		Assert.NotNull(Shop(gm));
		gs.setCoins(250000);
		gm.purchaseFriend(5);
		Assert.True(gs.friendOpened(5));
		Assert.False(gm.purchasePrompt.gameObject.activeSelf);
		// After buying friend 5 and unlocking it again, 150000 of 250000 remain, so together they
		// cost 100000.
		gs.unlockFriend(5);
		Assert.Equal(150000, gs.coins);
	}
}
