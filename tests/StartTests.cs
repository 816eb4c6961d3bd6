/*
 * Boots the Splash scene under the test host and checks store items, stage locks, starting potions
 * and banner display before the level changes to Mainmenu.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void SplashStartsStoreLevelsRewardsAndLeavesForMainmenu() {
		Host.Scene("Splash", () => new GameObject("Splash").AddComponent<Splash>());
		Application.LoadLevel("Splash");
		Host.Run(1.5f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.NotNull(StoreInfo.GetItemByItemId("pack_1m"));
		Assert.True(gs.stageOpened("STAGE1"));
		Assert.False(gs.stageOpened("STAGE2"));
		Assert.Equal(11, gs.potions);
		AdMob.instance.showBanner(true);
		Assert.True(AdMob.instance.bannerViewShowing);
		// By 2.5 seconds in total, Splash has moved on.
		Host.Run(1);
		Assert.Equal("Mainmenu", Application.loadedLevelName);
	}
}
