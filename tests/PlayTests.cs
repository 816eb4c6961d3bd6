/*
 * Tests that playing a level shows the loading screen and then loads Gameplay, and that every
 * level's draw yields fifteen distinct questions, three at each difficulty from 1 to 5.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest {
	[Fact]
	public void PlayingALevelLoadsGameplayWithFifteenQuestionsByDifficulty() {
		Start();
		GameObject root = Root();
		GameManager gm = Manager(root);
		root.SetActive(true);
		QAController qa = null;
		Host.Scene("Gameplay", () => qa = Gameplay());
		gm.playLevel("STAGE1", 2);
		Assert.True(gm.loadingScreen.activeSelf);
		// Gameplay is not loaded at 1.4 s but is by 1.6 s plus a frame.
		Host.Run(1.4f);
		Assert.Null(qa);
		Host.Run(0.2f);
		Host.Frame();
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Question[] qs = Enumerable.Range(0, 15).Select(i => { qa.currentQ = i; return qa.currentQuestion(); }).ToArray();
		// Difficulty rises every three questions: questions 0 to 2 are level 1, questions 12 to 14
		// level 5.
		Assert.Equal(Enumerable.Range(0, 15).Select(i => i / 3 + 1), qs.Select(q => q.LEVEL));
		Assert.Equal(15, qs.Select(q => q.Q).Distinct().Count());
		qa.currentQ = 0;
		Assert.Equal(qs[0].Q, qa.questionText.text);
		Assert.Equal(qs[0].A, qa.answerAText.text);
		Assert.Equal(1, qa.qNumber.q);
		Assert.Equal(100, qa.qCoin.currentValue);
		Assert.Equal(new[] { true, false }, qa.lightBar.lights.Take(2).Select(l => l.activeSelf));
		Assert.True(qa.badGuy.gameObject.activeSelf);
		Assert.Contains(qa.audioQuestion, AudioManager.instance.defaultAS.played);
	}

	[Fact]
	public void EveryLevelOfEveryStageDrawsFifteenQuestions() {
		QAController qa = Play();
		foreach (string stage in new[] { "STAGE1", "STAGE2", "CNY2015" }) {
			// CNY2015 has one level; the other stages have six.
			for (int level = 1; level <= (stage == "CNY2015" ? 1 : 6); level++) {
				qa.loadDataFile(stage, level);
				qa.loadQuestions();
				for (; qa.currentQ < 15; qa.currentQ++) Assert.Equal(qa.currentQ / 3 + 1, qa.currentQuestion().LEVEL);
			}
		}
	}
}
