/*
 * Tests the quiz in the Gameplay scene: paying for right answers, the continue offer after a wrong
 * one, the call, search, fifty-fifty and coin boost helps, the certificate, leaving with an
 * interstitial, the question preview, line parsing and answer shuffling. Most tests start from
 * Play, which runs the splash start and shows a level's first question, then drive QAController
 * and its panels and advance time with Host.Run. Assertions read panel activity and the global
 * state gs, which the base constructor clears.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class QuizTests : GameTest {
	/// <summary>
	/// Finds a ShopScreen opened anywhere under the quiz's canvas; null means no shop was opened.
	/// </summary>
	static ShopScreen Shop(QAController qa) {
		return qa.GetComponentInParent<Canvas>().GetComponentInChildren<ShopScreen>();
	}

	static bool On(Component c) {
		return c.gameObject.activeSelf;
	}

	/// <summary>
	/// ANS counts from 1, so 1 gives the text of A.
	/// </summary>
	static string Right(Question q) {
		return new[] { q.A, q.B, q.C, q.D }[q.ANS - 1];
	}

	[Fact]
	public void RightAnswerPaysAfterTheAnimationMovesOnAndTheFifteenthShowsTheCertificate() {
		QAController qa = Play();
		// The 100 coins for question one arrive between 0.55 and 0.65 s, and the next question
		// follows between 2.55 and 2.65 s.
		qa.choices[qa.currentQuestion().ANS - 1].OnClick();
		Host.Run(0.55f);
		Assert.Equal(0, gs.coins);
		Host.Run(0.1f);
		Assert.Equal(100, gs.coins);
		Host.Run(1.9f);
		Assert.Equal(0, qa.currentQ);
		Host.Run(0.1f);
		Assert.Equal(1, qa.currentQ);
		// The other fourteen right answers end the level on the certificate with a record of 15.
		for (int i = 1; i < 15; i++) Answer(qa, true);
		Assert.True(On(qa.certPanel));
		Assert.Equal(15, gs.getLevelRecord("STAGE1", 1));
	}

	[Fact]
	public void WrongAnswerOffersContinueByPotionOrVipElseShopOrCertificate() {
		QAController qa = Play();
		ContinuePanel cp = qa.continuePanel;
		Answer(qa, false);
		Assert.True(On(cp));
		Host.Frame();
		// The label shows the player's current potion count once a frame has run.
		Assert.Equal("11", cp.label.text);
		// With no potions and no VIP, continuing opens the shop and spends nothing.
		gs.setPotions(0);
		qa.useContinue(true);
		Assert.NotNull(Shop(qa));
		Assert.False(cp.potion.activeSelf);
		// The label caps at 99+ and updates while the panel is open; continuing then spends one
		// potion and plays the potion effect.
		gs.setPotions(100);
		Assert.Equal("99+", cp.label.text);
		qa.useContinue(true);
		Assert.Equal(99, gs.potions);
		Assert.True(cp.potion.activeSelf);
		cp.potion.SetActive(false);
		gs.setPotions(0);
		// VIP swaps the count for the VIP mark and lets the player continue with no potions.
		gs.setVIP(true);
		Assert.True(On(cp.vip));
		Assert.False(On(cp.label));
		qa.useContinue(true);
		Assert.True(cp.potion.activeSelf);
		// Declining closes the panel and shows the certificate.
		qa.useContinue(false);
		Assert.False(On(cp));
		Assert.True(On(qa.certPanel));
		gs.setVIP(false);
		gs.setPotions(5);
		// Reopening after VIP ends shows the count again.
		cp.gameObject.SetActive(true);
		Assert.True(On(cp.label));
		Assert.Equal("5", cp.label.text);
	}

	[Fact]
	public void CallShowsOnceFriendOneNeverAnswersPaidFriendsAreBoughtAndNameTheTip() {
		QAController qa = Play();
		CallPanel cp = qa.callPanel;
		cp.answeringPanel.answer.gameObject.SetActive(false);
		FriendContact f1 = Add<FriendContact>(cp.gameObject, f => f.friendId = 1);
		FriendContact f2 = Add<FriendContact>(cp.gameObject, f => { f.friendId = 2; f.char_name = "Ann"; });
		FriendContact f5 = Add<FriendContact>(cp.gameObject, f => { f.friendId = 5; f.price = 100000; f.char_name = "Ben"; });
		cp.answeringPanel.response.text = "?";
		// The coin mark shows friend 5 still has to be bought.
		f5.coin.SetActive(true);
		qa.useCall();
		Assert.True(On(cp));
		Assert.False(qa.callButton.interactable);
		// Friend 1 rings for 3 s and then gives no answer.
		f1.onClick();
		Assert.True(cp.callingPanel.activeSelf);
		Host.Run(2.9f);
		Assert.False(cp.noanswerPanel.activeSelf);
		Host.Run(0.1f);
		Assert.True(cp.noanswerPanel.activeSelf);
		Assert.False(cp.callingPanel.activeSelf);
		// Friends 2 to 4 are already open after the start.
		Assert.True(new[] { 2, 3, 4 }.All(gs.friendOpened));
		// A locked friend opens the purchase prompt at its price; confirming without coins opens
		// the shop.
		f5.onClick();
		Assert.True(On(cp.prompt));
		Assert.Equal(100000, cp.prompt.priceLabel.currentValue);
		cp.prompt.onConfirm();
		Assert.NotNull(Shop(qa));
		// With exactly the price in hand, confirming spends it all, hides the coin mark and closes
		// the prompt.
		gs.addCoins(100000);
		cp.prompt.onConfirm();
		Assert.Equal(0, gs.coins);
		Assert.False(f5.coin.activeSelf || On(cp.prompt));
		// Ben answers although Ann was picked first: the last friend picked is the one called.
		f2.onClick();
		f5.onClick();
		Assert.True(cp.callingPanel.activeSelf);
		Host.Run(4.9f);
		Assert.False(On(cp.answeringPanel.answer));
		Host.Run(0.1f);
		Assert.True(On(cp.answeringPanel.answer));
		Assert.Equal("Ben" + qa.currentQuestion().Q + "?", cp.answeringPanel.response.text);
		// The tip answer appears 2 s after the response and closes the call panel.
		Host.Run(1.9f);
		Assert.False(On(qa.tipAnswer));
		Host.Run(0.1f);
		Assert.True(On(qa.tipAnswer));
		Assert.False(On(cp));
		// The call is used up for the level, so a second one opens nothing.
		qa.useCall();
		Assert.False(On(cp));
	}

	[Fact]
	public void SearchFindsTheRightAnswerTwoTimesInThreeAndCloses() {
		QAController qa = Play();
		SearchPanel sp = qa.searchPanel;
		qa.useSearch();
		Assert.Equal(qa.currentQuestion().Q, sp.question.text);
		Assert.False(qa.searchButton.interactable);
		int found = 0;
		// Each round resets and reopens the panel, then searches once; the result is either the
		// right answer's sprite or the not-found mark, and the tip shows only when found.
		for (int i = 0; i < 60; i++) {
			sp.answer.gameObject.SetActive(false);
			sp.notFound.SetActive(false);
			qa.tipAnswer.gameObject.SetActive(false);
			sp.gameObject.SetActive(true);
			sp.OnClick();
			bool f = On(sp.answer);
			Assert.NotEqual(f, sp.notFound.activeSelf);
			Assert.Equal(f, On(qa.tipAnswer));
			if (f) {
				found++;
				Assert.Same(sp.answers[qa.currentQuestion().ANS - 1], sp.answer.sprite);
			}
			// The panel closes between 1.9 and 2 s.
			Host.Run(1.9f);
			Assert.True(On(sp));
			Host.Run(0.1f);
			Assert.False(On(sp));
		}
		// Two in three of 60 tries is 40; the range allows for chance.
		Assert.InRange(found, 34, 46);
	}

	[Fact]
	public void FiftyFiftyRemovesTwoWrongAnswers() {
		QAController qa = Play();
		qa.useFiftyFifty();
		Assert.False(qa.fiftyButton.interactable);
		// The panel shows for 3.4 s with all four choices, and the two wrong ones go when it
		// closes.
		Host.Run(3.4f);
		Assert.True(On(qa.fiftyPanel));
		Assert.DoesNotContain(qa.choices, c => c.disappeared);
		Host.Run(0.1f);
		Assert.False(On(qa.fiftyPanel));
		// For each of the fifteen questions, remove2Options hides exactly two choices and never
		// the right one.
		for (int i = 0; i < 15; i++) {
			if (i > 0) {
				qa.currentQ = i;
				foreach (Choice c in qa.choices) c.disappeared = false;
				qa.remove2Options();
			}
			Assert.Equal(2, qa.choices.Count(c => c.disappeared));
			Assert.False(qa.choices[qa.currentQuestion().ANS - 1].disappeared);
		}
	}

	[Fact]
	public void CoinBoostPaysOneAndAHalfTimesForOneQuestionOnce() {
		QAController qa = Play();
		qa.useCoinBoost();
		Assert.True(qa.coinBoostPanel.activeSelf);
		Answer(qa, true);
		// The boosted first answer pays 1.5 × 100 = 150, and the boost panel closes.
		Assert.Equal(150, gs.coins);
		Assert.False(qa.coinBoostPanel.activeSelf);
		// A second boost in the level is ignored: question two's 200 comes in unboosted, making
		// 350.
		qa.useCoinBoost();
		Answer(qa, true);
		Assert.Equal(350, gs.coins);
	}

	[Fact]
	public void CertificateChopsPerRightAnswerFireworksAtFifteenFailureAtZeroAndBestScoreKept() {
		QAController qa = Play();
		CertPanel c = qa.certPanel;
		c.fbButton.SetActive(true);
		c.fbMsg.SetActive(true);
		// One right answer, then a wrong one declined, leaves one chop, no fireworks, the share
		// button and message kept, and no sound.
		Answer(qa, true);
		Answer(qa, false);
		qa.useContinue(false);
		Host.Run(2);
		Assert.Equal(1, c.chops.Count(o => o.activeSelf));
		Assert.False(c.fireworks.activeSelf);
		Assert.True(c.fbButton.activeSelf && c.fbMsg.activeSelf);
		Assert.Empty(c.audio.played);
		// A lower score does not replace the best record of 1.
		gs.setLevelScore("STAGE1", 1, 0);
		Assert.Equal(1, gs.getLevelRecord("STAGE1", 1));
		// Zero right answers hide the share button and message and play the failed sound at once.
		c.StartCoroutine(c.showChops(0));
		Assert.False(c.fbButton.activeSelf || c.fbMsg.activeSelf);
		Assert.Same(c.failedAudio, c.audio.clip);
		Assert.Equal(new[] { c.failedAudio }, c.audio.played);
		// Fifteen right answers light every chop and the fireworks within 3.3 s.
		c.StartCoroutine(c.showChops(15));
		Host.Run(3.3f);
		Assert.All(c.chops, o => Assert.True(o.activeSelf));
		Assert.True(c.fireworks.activeSelf);
	}

	/// <summary>
	/// Prepares an interstitial and reads the private field holding it, so a test can count how
	/// often one is opened.
	/// </summary>
	static InterstitialAd Ad() {
		AdMob.instance.prepareFullScreenAd();
		return (InterstitialAd)typeof(AdMob).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdMob.instance);
	}

	[Fact]
	public void LeavingShowsTheInterstitialThenReplaysOrGoesToStages() {
		QAController qa = Play(), old = qa;
		int shown = 0;
		Ad().AdOpened += (s, e) => shown++;
		Host.Scene("Gameplay", () => qa = Gameplay());
		// Replaying opens the interstitial and shows the loading screen.
		qa.reloadScene();
		Assert.Equal(1, shown);
		Assert.True(GameManager.instance.loadingScreen.activeSelf);
		// The scene reloads between 1.45 and 1.55 s, when the builder registered above makes a new
		// quiz.
		Host.Run(1.45f);
		Assert.Same(old, qa);
		Host.Run(0.1f);
		Assert.NotSame(old, qa);
		Host.Frame();
		// Ad is called again so the counter listens to the interstitial held now.
		Ad().AdOpened += (s, e) => shown++;
		qa.backToStage();
		Assert.Equal(2, shown);
		Host.Frame();
		Assert.Equal("Stages", Application.loadedLevelName);
	}

	[Fact]
	public void QuestionPreviewStepsThroughQuestionsAndStages() {
		GameObject root = Root();
		QTester t = Add<QTester>(root, q => q.stages = new[] { "STAGE1.1", "STAGE1.2" });
		root.SetActive(true);
		Host.Frame();
		Assert.Equal("How many days are in a week?", t.questionText.text);
		// The right answer is red and the others black.
		Assert.Equal(new[] { Color.red, Color.black }, new[] { t.answerAText.color, t.answerBText.color });
		t.prev();
		Assert.Equal("Start of question list", t.questionText.text);
		t.next();
		t.next();
		Assert.Equal("What color is a ripe banana?", t.questionText.text);
		t.prevS();
		Assert.Equal("2", t.qno.text);
		for (int i = 0; i < 14; i++) t.next();
		Assert.Equal("End of question list", t.questionText.text);
		t.nextS();
		t.nextS();
		Assert.Equal("STAGE1.2", t.level.text);
		Assert.Equal("What do bees make?", t.questionText.text);
		Assert.Equal(Color.red, t.answerDText.color);
		t.prevS();
		Assert.Equal("STAGE1.1", t.level.text);
		Assert.Equal("1", t.qno.text);
	}

	[Fact]
	public void ParseLineKeepsQuotedCommasAndRejectsShortLines() {
		GameObject go = new GameObject("parser");
		go.SetActive(false);
		// The quiz and the preview parse lines the same way.
		foreach (System.Func<string, Question> parse in new System.Func<string, Question>[] { go.AddComponent<QAController>().parseLine, go.AddComponent<QTester>().parseLine }) {
			// Fields are A, B, C, D, the question, ANS and LEVEL; quoted fields keep their commas.
			Question q = parse("\"1,000\",B,C,D,\"How much, all told?\",1,3");
			Assert.Equal(new object[] { "1,000", "How much, all told?", 1, 3 }, new object[] { q.A, q.Q, q.ANS, q.LEVEL });
			// A line of six fields gives null.
			Assert.Null(parse("A,B,C,D,Q,1"));
		}
	}

	[Fact]
	public void DrawnQuestionsKeepTheirRightAnswerThroughTheShuffle() {
		QAController qa = Play("STAGE1", 6);
		// Parses every STAGE1 resource line to find each drawn question's source by its text;
		// Single requires each question text to appear once.
		Question[] lines = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources"), "STAGE1.*")
			.SelectMany(File.ReadAllLines).Select(qa.parseLine).Where(q => q != null).ToArray();
		for (qa.currentQ = 0; qa.currentQ < 15; qa.currentQ++) {
			Question d = qa.currentQuestion(), l = lines.Single(q => q.Q == d.Q);
			Assert.Equal(Right(l), Right(d));
			// The shuffle may reorder the answers but keeps the same four and moves ANS with the
			// right one.
			Assert.Equal(new[] { l.A, l.B, l.C, l.D }.OrderBy(a => a), new[] { d.A, d.B, d.C, d.D }.OrderBy(a => a));
		}
	}

	[Fact]
	public void Cny2015LevelGetsItsOwnBadGuy() {
		Start();
		gs.currentStage = "CNY2015";
		gs.currentLevel = 1;
		QAController qa = Gameplay();
		Host.Frame();
		// CNY2015 shows its own bad guy and hides the usual one and the building background.
		Assert.True(On(qa.cnyBadGuy));
		Assert.False(On(qa.badGuy));
		Assert.False(qa.bgBuilding.activeSelf);
	}
}
