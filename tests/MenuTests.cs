/*
 * Tests the menu scenes' behaviours: banner and interstitial ads, stage and level selection with
 * purchase prompts, the coin and VIP displays, music kept across scene loads, small button and
 * panel animations, and outgoing links. Each test builds its objects under an inactive canvas from
 * GameTest, sets fields, then activates the root and advances time with Host.Frame or Host.Run.
 * Results are read from object activity, scales, texts and the global game state gs, which the
 * base constructor clears before each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// Runs the splash start first so the game state is set up, and leaves the root inactive so
	/// callers can add objects before activating it.
	/// </summary>
	static GameManager Scene(out GameObject root) {
		Start();
		root = Root();
		return Manager(root);
	}

	static float Scale(GameObject go) {
		return go.transform.localScale.x;
	}

	/// <summary>
	/// Rebuilds what a DigitLabel shows from its children in order: a child with a sprite gives
	/// that sprite's index in digitSprites, and a child without one gives the first character of
	/// its name. For example, sprites 2, 0, 0, 0 around a child named "," read as "2,000"; keeping
	/// only the first character lets a suffix on a copied prefab's name do no harm.
	/// </summary>
	static string Drawn(DigitLabel d) {
		return string.Concat(d.transform.Cast<Transform>().Select(t => {
			Sprite s = t.GetComponent<Image>().sprite;
			return s == null ? t.gameObject.name.Substring(0, 1) : System.Array.IndexOf(d.digitSprites, s).ToString();
		}));
	}

	/// <summary>
	/// Builds stage buttons for STAGE1, STAGE2 and CNY2015, each with a lock holding a price label
	/// and its own inactive level list, then activates the scene and runs one frame.
	/// </summary>
	static StagesScene Stages(GameObject root, out StageButton[] b) {
		StagesScene ss = Add<StagesScene>(root, s => s.StagesScrollView = Child(root, "Stages"));
		ss.StagesScrollView.AddComponent<ScrollRect>();
		b = new[] { "STAGE1", "STAGE2", "CNY2015" }.Select(st => Add<StageButton>(ss.StagesScrollView, x => {
			x.stage = st;
			x.theLock = Child(x.gameObject, "lock");
			Add<DigitLabel>(x.theLock);
			x.levelScrollView = Child(root, "Levels", false);
			x.levelScrollView.tag = "LevelScrollView";
		})).ToArray();
		// Set after Add because Wire fills every unset reference; with no level list, clicking
		// this stage plays it directly, as the stage test checks.
		b[2].levelScrollView = null;
		root.SetActive(true);
		Host.Frame();
		return ss;
	}

	[Fact]
	public void BannerStartsHiddenAdControlHidesItAndInterstitialReloadsAfterClosing() {
		AdMob ad = AdMob.instance;
		// Showing the banner before RequestBanner, or right after it, leaves it hidden.
		ad.showBanner(true);
		Assert.False(ad.bannerViewShowing);
		ad.RequestBanner();
		Assert.False(ad.bannerViewShowing);
		ad.showBanner(true);
		GameObject root = Root();
		// An active AdControl hides the banner and showing resumes once it is deactivated; h is
		// added inactive so it acts only when enabled below.
		AdControl c = Add<AdControl>(root);
		AdControl h = Add<AdControl>(root, x => x.hideOnly = true, false);
		root.SetActive(true);
		Assert.False(ad.bannerViewShowing);
		c.gameObject.SetActive(false);
		Assert.True(ad.bannerViewShowing);
		// With hideOnly, h hides the banner when enabled and, unlike c, does not bring it back
		// when disabled.
		h.gameObject.SetActive(true);
		h.gameObject.SetActive(false);
		Assert.False(ad.bannerViewShowing);
		// No interstitial is ready until prepareFullScreenAd has run; the second true shows one is
		// ready again after another has been shown.
		Assert.False(ad.ShowInterstitial());
		ad.prepareFullScreenAd();
		Assert.True(ad.ShowInterstitial());
		Assert.True(ad.ShowInterstitial());
	}

	[Fact]
	public void StageButtonsOpenLevelListsStoryOnceOfferLockedStageOrPlay() {
		GameManager gm = Scene(out GameObject root);
		StagesScene ss = Stages(root, out StageButton[] b);
		// STAGE1 is open, so its lock is hidden; STAGE2 is locked and its lock label carries the
		// price the purchase prompt then asks.
		Assert.False(b[0].theLock.activeSelf);
		Assert.Equal(10000000, b[1].theLock.GetComponentInChildren<DigitLabel>().currentValue);
		b[1].onClick();
		Assert.True(gm.purchasePrompt.gameObject.activeSelf);
		Assert.Equal(10000000, gm.purchasePrompt.priceLabel.currentValue);
		Assert.False(gm.storyPanel.activeSelf);
		// The first opening of an open stage shows the story and swaps the stage list for that
		// stage's level list.
		b[0].onClick();
		Assert.True(gm.storyPanel.activeSelf);
		Assert.True(b[0].levelScrollView.activeSelf);
		Assert.False(ss.StagesScrollView.activeSelf);
		gm.storyPanel.SetActive(false);
		ss.onReturnClick();
		Assert.False(b[0].levelScrollView.activeSelf);
		Assert.True(ss.StagesScrollView.activeSelf);
		// The story appears only on the first opening.
		b[0].onClick();
		Assert.False(gm.storyPanel.activeSelf);
		ss.onReturnClick();
		// A stage without a level list goes straight to the loading screen with level 1.
		b[2].onClick();
		Assert.True(gm.loadingScreen.activeSelf);
		Assert.Equal(1, gs.currentLevel);
		// Return with no level list open leaves for Mainmenu on the next frame.
		ss.onReturnClick();
		Host.Frame();
		Assert.Equal("Mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void StagesSceneReopensTheCurrentStagesLevelList() {
		// The current stage is set before the scene is activated, so the stages scene starts with
		// STAGE1's level list open.
		Scene(out GameObject root);
		gs.currentStage = "STAGE1";
		StagesScene ss = Stages(root, out StageButton[] b);
		Assert.True(b[0].levelScrollView.activeSelf);
		Assert.False(ss.StagesScrollView.activeSelf);
	}

	[Fact]
	public void LevelButtonsShowPriceLockRecordPulseTheNextAndPlayOrOffer() {
		GameManager gm = Scene(out GameObject root);
		gs.setLevelScore("STAGE1", 1, 15);
		LevelButton[] b = Enumerable.Range(1, 3).Select(i => Add<LevelButton>(root, x => {
			x.stage = "STAGE1";
			x.level = i;
			x.priceTag = Child(x.gameObject, "price");
			Add<DigitLabel>(x.priceTag);
			x.whitePig = Child(x.gameObject, "white");
			x.lockPanel = Child(x.gameObject, "lock");
			// Every button starts disabled, so the enabled ones below show what the level buttons
			// set.
			x.GetComponent<Button>().interactable = false;
		})).ToArray();
		root.SetActive(true);
		Host.Frame();
		// Level 1 is open, level 2 is the next for sale and so enabled, and level 3 stays locked.
		Assert.Equal(new[] { false, false, true }, b.Select(x => x.lockPanel.activeSelf));
		Assert.Equal(new[] { true, true, false }, b.Select(x => x.GetComponent<Button>().interactable));
		Assert.False(b[0].priceTag.activeSelf);
		// Levels 2 and 3 cost 50000 and 100000; open level 1 shows no price.
		Assert.Equal(new[] { 50000m, 100000m }, b.Skip(1).Select(x => x.priceTag.GetComponentInChildren<DigitLabel>().currentValue));
		Assert.Equal("x15", b[0].whitePig.GetComponent<Text>().text);
		// A full record of 15 shows the gold pig in place of the white one, whose text still reads
		// x15.
		Assert.True(b[0].goldPig.activeSelf && !b[0].whitePig.activeSelf);
		Assert.Equal("x0", b[1].whitePig.GetComponent<Text>().text);
		Assert.False(b[1].goldPig.activeSelf);
		// Only the level next for sale pulses its price tag between frames; the locked level stays
		// at scale 1.
		float s = Scale(b[1].priceTag);
		Host.Frame();
		Assert.NotEqual(s, Scale(b[1].priceTag));
		Assert.Equal(1, Scale(b[2].priceTag));
		b[1].onClick();
		Assert.Equal(50000, gm.purchasePrompt.priceLabel.currentValue);
		// 80000 coins pay the 50000 price, leaving 30000, and buying refreshes every button: level
		// 3 becomes the one for sale.
		gs.setCoins(80000);
		gm.purchasePrompt.onConfirm();
		Assert.True(gs.levelOpened("STAGE1", 2));
		Assert.Equal(30000, gs.coins);
		Assert.Equal("x15", b[0].whitePig.GetComponent<Text>().text);
		Assert.False(b[1].priceTag.activeSelf);
		Assert.True(b[2].GetComponent<Button>().interactable && !b[2].lockPanel.activeSelf);
		Host.Frame();
		Assert.NotEqual(1, Scale(b[2].priceTag));
		// Clicking an opened level plays it.
		b[1].onClick();
		Assert.True(gm.loadingScreen.activeSelf);
		Assert.Equal(2, gs.currentLevel);
	}

	[Fact]
	public void CoinsPulseToTheNewBalanceDigitsGroupAndVipLabelSwitches() {
		Start();
		GameObject root = Root();
		PlayerCoinsDisplay p = Add<PlayerCoinsDisplay>(root);
		DigitLabel d = Add<DigitLabel>(p.gameObject, l => {
			// The separator prefabs are named for the characters Drawn reads from them.
			l.commaPrefab = Prefab();
			l.commaPrefab.name = ",";
			l.dotPrefab = Prefab();
			l.dotPrefab.name = ".";
		});
		VIPLabel v = Add<VIPLabel>(root);
		root.SetActive(true);
		Host.Frame();
		// The first gain starts a pulse on the coin display while the label still shows 0.
		gs.addCoins(1000);
		Host.Frame();
		Assert.True(Scale(p.gameObject) > 1);
		Assert.Equal(0, d.currentValue);
		gs.addCoins(1000);
		Host.Frame();
		// After the second gain the pulse ends at scale 1 and the label shows the full balance,
		// 1000 + 1000, grouped as 2,000.
		Host.Run(1);
		Assert.Equal(1, Scale(p.gameObject));
		Assert.Equal("2,000", Drawn(d));
		Assert.NotSame(v.vipOn, v.GetComponent<Image>().sprite);
		// Turning VIP on switches the label's sprite to vipOn without pulsing the coins.
		gs.setVIP(true);
		Host.Frame();
		Assert.Same(v.vipOn, v.GetComponent<Image>().sprite);
		Assert.Equal(1, Scale(p.gameObject));
		// Commas group every three digits of the whole part and a dot precedes the fraction.
		d.updateLabel(1234567.5m);
		Host.Frame();
		Assert.Equal("1,234,567.5", Drawn(d));
	}

	[Fact]
	public void OneMutedAudioManagerKeepsAndSwitchesStageMusicAcrossScenes() {
		Start();
		// The global mute carries into the music source of the manager built next.
		gs.isMute = true;
		gs.currentStage = "CNY2015";
		// Registers the builder run when Gameplay loads: a fresh manager under a new root,
		// activated at once.
		Host.Scene("Gameplay", () => Manager(Root()).transform.parent.gameObject.SetActive(true));
		GameObject root = Root();
		Manager(root);
		root.SetActive(true);
		AudioManager am = AudioManager.instance;
		Assert.True(am.bgAS.mute);
		foreach (string level in new[] { "Stages", "Gameplay" }) {
			Application.LoadLevel(level);
			Host.Frame();
		}
		gs.currentStage = "STAGE1";
		Application.LoadLevel("Gameplay");
		Host.Frame();
		Application.LoadLevel("Gameplay");
		Host.Frame();
		// Five scene loads play three clips: standard music in the menus, CNY2015's own in its
		// Gameplay, standard again for STAGE1; a load whose music is already playing adds no
		// entry.
		Assert.Equal(new[] { am.standardBg, am.cnyBg, am.standardBg }, am.bgAS.played);
		Assert.Same(am, AudioManager.instance);
		// The instance holds only while its object is active.
		am.gameObject.SetActive(false);
		Assert.Null(AudioManager.instance);
	}

	[Fact]
	public void ButtonsPressAndKeysClickBackgroundScrollsSpinnerTurnsPanelsHideScaleIn() {
		Scene(out GameObject root);
		ResponsiveButton rb = Add<ResponsiveButton>(root, x => x.responseToKeyCode = KeyCode.Return);
		ResponsiveButton off = Add<ResponsiveButton>(root);
		off.GetComponent<Button>().interactable = false;
		int clicks = 0;
		rb.GetComponent<Button>().onClick.AddListener(() => clicks++);
		// Two backgrounds with opposite speeds, each given the RawImage whose uvRect it scrolls.
		BgAnimation[] bg = new[] { 8f, -8f }.Select(v => Add<BgAnimation>(root, x => {
			x.speed = v;
			x.gameObject.AddComponent<RawImage>();
		})).ToArray();
		RotateMe r = Add<RotateMe>(root);
		SelfInactive si = Add<SelfInactive>(root);
		// Wire gave si a target; clearing it makes si hide itself rather than another object.
		si.target = null;
		SelfInactive st = Add<SelfInactive>(root, x => x.target = Child(root, "target"));
		SimpleAnimations sa = Add<SimpleAnimations>(root, x => x.defaultAnimation = SimpleAnimations.Animation.ScaleIn);
		CoinBoostPanel cb = Add<CoinBoostPanel>(root);
		SimpleAnimations sl = Add<SimpleAnimations>(root);
		sl.transform.localPosition = new Vector3(0, 100, 0);
		root.SetActive(true);
		Host.Frame();
		// The ScaleIn animation starts small, at 0.05 after the first frame.
		Assert.Equal(0.05f, Scale(sa.gameObject), 3);
		sl.playSlide(0);
		// A pointer down scales an interactable button to 1.1 and plays its press sound once; the
		// disabled one neither scales nor plays.
		rb.OnPointerDown(null);
		off.OnPointerDown(null);
		Assert.Equal(1.1f, Scale(rb.gameObject), 3);
		Assert.Equal(1, Scale(off.gameObject));
		Assert.Equal(new[] { rb.onPressAudio }, AudioManager.instance.defaultAS.played);
		rb.OnPointerUp(null);
		Assert.Equal(1, Scale(rb.gameObject));
		// Holding Return over two frames clicks once, not once per frame.
		Host.Hold(KeyCode.Return);
		Host.Frame();
		Host.Frame();
		Assert.Equal(1, clicks);
		Assert.Equal(15, sl.transform.localPosition.y, 3);
		// The backgrounds scroll their uvRect in opposite directions, following the sign of speed.
		Assert.Equal(new[] { 0.2f, -0.2f }, bg.Select(x => (float)System.Math.Round(x.GetComponent<RawImage>().uvRect.y, 3)));
		Assert.Equal(54, r.transform.localEulerAngles.z, 3);
		// By 1.8 s the scale-in and the slide have ended, the slide back at y 100; si hides itself
		// between 1.8 and 1.9 s.
		Host.Run(1.8f);
		Assert.Equal(1, Scale(sa.gameObject));
		Assert.Equal(new[] { 100f, 1f }, new[] { sl.transform.localPosition.y, Scale(sl.gameObject) });
		Assert.True(si.gameObject.activeSelf);
		Host.Run(0.1f);
		Assert.False(si.gameObject.activeSelf);
		// With a target, st hides the target and stays active itself.
		Assert.False(st.target.activeSelf);
		Assert.True(st.gameObject.activeSelf);
		Assert.True(cb.gameObject.activeSelf);
		// The coin boost panel outlasts si and hides within the next 0.5 s.
		Host.Run(0.5f);
		Assert.False(cb.gameObject.activeSelf);
	}

	[Fact]
	public void LinksOpenThePublishersPageOrAnAddress() {
		GameManager gm = Scene(out GameObject root);
		root.SetActive(true);
		// Host records each opened address in order: the publisher's store page, then the address
		// given.
		gm.moreGames();
		gm.loadURL("http://example.com");
		Assert.Equal(new[] { "market://search?q=pub:3+Piggy", "http://example.com" }, Host.urls);
	}
}
