/*
 * Runs one quiz round of fifteen questions. Start loads the stage art, reads the question rows for
 * levels one up to the current level, and draws three questions for each difficulty from 1 to 5
 * into a fixed array. The first question is then shown. selectedAnswer scores the chosen answer,
 * adds coins, and then either moves on through nextQuestion or calls promptContinue. showCert ends
 * the round and saves the count of correct answers as the level score. Each lifeline works once
 * per round, tracked by its own flag. Question holds one shuffled row whose answer is a 1-based
 * index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class QAController : MonoBehaviour {
	
	private enum State {INIT, WAIT_ANSWER, CALL, SEARCH, FIFTYFIFTY, COIN_BOOST, CORRECT, WRONG, CONTINUE_PROMPT, CERTIFICATE};

	private GameManager gm;
	private GameState gs = GameState.instance;

	private List<string> dataFile;
	
	/// <summary>
	/// The index into this array is currentQ, and loadQuestions fills all fifteen slots.
	/// </summary>
	private Question[] questions = new Question[15];
	/// <summary>
	/// Counts correct answers this round; showCert passes it to the certificate and to
	/// setLevelScore.
	/// </summary>
	public int corrected;
	public int currentQ;

	/// <summary>
	/// Once set, a second wrong answer skips the continue panel and goes straight to the
	/// certificate.
	/// </summary>
	private bool continueUsed = false;
	private bool coinBoostUsed = false;
	/// <summary>
	/// True only for the question on which the boost was used, because loadCurrentQuestion clears
	/// it, so only that answer earns 1.5x coins.
	/// </summary>
	private bool coinBoostActivating = false;
	private bool fiftyFiftyUsed = false;
	private bool callUsed = false;
	private bool searchUsed = false;
	
	public Text questionText;
	public Text answerAText;
	public Text answerBText;
	public Text answerCText;
	public Text answerDText;
	public Choice[] choices;
	public QuestionNumber qNumber;
	public DigitLabel qCoin;
	public Image tipAnswer;
	public SimpleAnimations badGuyMsg;

	public Image cnyBadGuy;
	public Image badGuy;
	
	public GameObject bgBuilding;
	public Animator MingChu;
	
	public GameObject vipON;
	
	public GameObject resultPanel;
	
	public CertPanel certPanel;
	public ContinuePanel continuePanel;
	
	public CallPanel callPanel;
	public Button callButton;
	public FiftyFiftyPanel fiftyPanel;
	public Button fiftyButton;		
	public SearchPanel searchPanel;
	public Button searchButton;

	public GameObject coinBoostPanel;
	public Button coinBoostButton;
	public GameObject coinBoostEffect;
	
	public LightBar lightBar;
	
	public Image background;
	
	public AudioClip audioWin;
	public AudioClip audioLose;
	public AudioClip audioQuestion;
	
	public Image bubble;
	public Sprite[] bubblesWon;
	public Sprite[] bubblesLost;
	public Sprite[] bubblesNormal;
	
	public Animator flyingCoin;

	/// <summary>
	/// Indexed by currentQ, so it needs at least fifteen entries.
	/// </summary>
	public int[] questionCoins;
	
	/// <summary>
	/// Searches the scene with FindObjectOfType on every access; nothing is cached.
	/// </summary>
	public static QAController instance {
		get {
			return FindObjectOfType<QAController>();
		}
	}

	/// <summary>
	/// The order matters: the data file must be loaded before questions are drawn from it, and the
	/// questions before the first one is shown.
	/// </summary>
	private void Start() {

		AdMob.instance.RequestBanner();
		AdMob.instance.showBanner(true);
		// Range(0,2) on ints returns 0 or 1, so a full-screen ad is prepared on about half the
		// runs.
		if (UnityEngine.Random.Range(0,2) == 0){
			AdMob.instance.prepareFullScreenAd();
		}

		gm = GameManager.instance;
		
		background.sprite = Resources.Load<Sprite>(gs.currentStage + "_bg");

		Image badguyImage;
		// The CNY2015 stage uses a separate bad-guy image and hides the building.
		if (gs.currentStage == "CNY2015") {
			badguyImage = cnyBadGuy;
			bgBuilding.SetActive(false);
		} else {
			badguyImage = badGuy;
		}
		badguyImage.sprite = Resources.Load<Sprite>("Badguy_" + gs.currentStage + "." + gs.currentLevel);
		badguyImage.gameObject.SetActive(true);
		
		loadDataFile(gs.currentStage, gs.currentLevel);		
		loadQuestions();
		loadCurrentQuestion();
		stateUpdated();
	}
	
	private void stateUpdated() {
		vipON.SetActive(gs.isVIP);
	}
	
	private void OnEnable() {
		GameState.instance.gameStateUpdated += stateUpdated;

		((Soomla.Levelup.Level)gs.GetWorld(gs.currentStage, gs.currentLevel)).Restart(false);
	}
	
	/// <summary>
	/// Removes the handler added in OnEnable so GameState stops calling into a disabled controller.
	/// </summary>
	private void OnDisable() {
		GameState.instance.gameStateUpdated -= stateUpdated;

		((Soomla.Levelup.Level)gs.GetWorld(gs.currentStage, gs.currentLevel)).End(true);
	}
	
	private void Update() {
	}
	
	/// <summary>
	/// Fills the text fields and resets the per-question UI, the hidden-choice flags and the boost.
	/// It returns null, with no UI change, once currentQ passes the last slot.
	/// </summary>
	private Question loadCurrentQuestion() {
		if(currentQ >= questions.Length) return null; //error
		
		Question nextQ = questions[currentQ];
		questionText.text = nextQ.Q;
		answerAText.text = nextQ.A;
		answerBText.text = nextQ.B;
		answerCText.text = nextQ.C;
		answerDText.text = nextQ.D;
		
		qNumber.q = currentQ+1;
		qCoin.updateLabel(questionCoins[currentQ]);
		
		tipAnswer.gameObject.SetActive(false);
		
		for(int i=0; i<choices.Length; i++) {
			choices[i].disappeared = false;
		}
		
		// Picks idle animation 1, 2 or 3; the int upper bound is exclusive.
		int r = UnityEngine.Random.Range(1,4);
		MingChu.SetInteger("normal", r);
		MingChu.SetTrigger("reset");

		coinBoostActivating = false;
		coinBoostEffect.SetActive(false);
		
		badGuyMsg.playScaleIn();
		lightBar.update(currentQ+1);
		
		bubble.sprite = bubblesNormal[UnityEngine.Random.Range(0,bubblesNormal.Length)];
		
		AudioManager.instance.PlayOneShot(audioQuestion);
		
		return nextQ;
	}
	
	/// <summary>
	/// On the fifteenth question (currentQ 14), the certificate is shown. currentQ then becomes 15,
	/// so loadCurrentQuestion returns null.
	/// </summary>
	public Question nextQuestion() {
		if(currentQ >= 14) showCert();
		
		currentQ++;
		return loadCurrentQuestion();
	}
	
	/// <summary>
	/// Only one continue is offered per round.
	/// </summary>
	private void promptContinue() {
		if(continueUsed) {
			showCert();
			return;
		}
		continuePanel.gameObject.SetActive(true);
	}
	
	private void showCert() {
		certPanel.gameObject.SetActive(true);
		StartCoroutine(certPanel.showChops(corrected));
		
		gs.setLevelScore(gs.currentStage, gs.currentLevel, corrected);
	}
	
	/// <summary>
	/// A coroutine; choice numbers 1–4 are compared with the 1-based ANS.
	/// </summary>
	public IEnumerator selectedAnswer(Choice ans) {
		
		resultPanel.SetActive(true);
		
		bool correct = (ans.choice == questions[currentQ].ANS);

		if(correct) {
			corrected++;
			
			ans.changeRightColor();
			resultPanel.transform.FindChild("Right").GetComponent<Animator>().SetTrigger("SlideUp");
			
			MingChu.SetTrigger("win");
			flyingCoin.SetTrigger("run");
			
			bubble.sprite = bubblesWon[UnityEngine.Random.Range(0,bubblesWon.Length)];
			
			AudioManager.instance.PlayOneShot(audioWin);
			yield return new WaitForSeconds(0.6f);
			// With the boost, a 100-coin question pays RoundToInt(150) = 150; otherwise it pays
			// 100.
			gs.addCoins(Mathf.RoundToInt(questionCoins[currentQ] * (coinBoostActivating ? 1.5f : 1)));
			
		} else {
			ans.changeWrongColor();
			resultPanel.transform.FindChild("Wrong").GetComponent<Animator>().SetTrigger("SlideUp");
			
			MingChu.SetTrigger("lose");
			
			bubble.sprite = bubblesLost[UnityEngine.Random.Range(0,bubblesLost.Length)];

			AudioManager.instance.PlayOneShot(audioLose);
		}
		
		// Leaves the result animation on screen before resetting and moving on.
		yield return new WaitForSeconds(2f);
		
		ans.resetColor();
		resultPanel.SetActive(false);

		if(correct) {
			nextQuestion();
		} else {
			promptContinue();
		}
		
	}
	
	/// <summary>
	/// Accepting needs VIP status or at least one potion; usePotion is called in both cases.
	/// Without either, the shop opens and the panel stays up. Declining ends the round.
	/// </summary>
	public void useContinue(bool use) {
		if(use) {
			if(gs.isVIP || gs.potions > 0){
				gs.usePotion();
				continueUsed = true;
				
				continuePanel.showPotion();
			} else {
				gm.showShop();
			}
		} else {
			continuePanel.gameObject.SetActive(false);
			showCert();
		}
	}

	public void useCall() {
		if(callUsed) return;

		callUsed = true;
		callPanel.show();

		callButton.interactable = false;
			
	}

	public void useSearch() {
		if(searchUsed) return;

		searchUsed = true;
		searchPanel.show();
			
		searchButton.interactable = false;
			
	}
	
	public void useFiftyFifty() {
		if(fiftyFiftyUsed) return;

		fiftyFiftyUsed = true;
		fiftyPanel.show();

		fiftyButton.interactable = false;
			
	}

	/// <summary>
	/// Unlike the other lifelines, this one changes scoring instead of only showing a panel.
	/// </summary>
	public void useCoinBoost() {
		if(coinBoostUsed) return;

		coinBoostUsed = true;
		coinBoostPanel.SetActive(true);

		coinBoostButton.interactable = false;
		coinBoostEffect.SetActive(true);
		
		coinBoostActivating = true;
	}

	/// <summary>
	/// Draws 1–4 until two distinct wrong choices that are still visible are hidden. The loop ends
	/// only after two are marked, so at least two such choices must remain.
	/// </summary>
	public void remove2Options() {
		for(int i=0; i<2;) {
			int n = UnityEngine.Random.Range(1,5);
			if(n != currentQuestion().ANS && !choices[n-1].disappeared) {
				choices[n-1].disappeared = true;
				i++;
			}
		}
	}
	
	public Question currentQuestion() {
		return questions[currentQ];
	}
	
	/// <summary>
	/// Loads the sprite named "GP_" plus the letter, for example "GP_C" when ans is 3.
	/// </summary>
	public void setTipAnswer(int ans) {
		tipAnswer.sprite = Resources.Load<Sprite>("GP_" + Question.ansToString(ans));
		tipAnswer.gameObject.SetActive(true);
	}
	
	public void reloadScene() {
		AdMob.instance.ShowInterstitial();
		gm.playLevel(gs.currentStage, gs.currentLevel);
	}
	
	public void backToStage() {
		AdMob.instance.ShowInterstitial();
		gm.backToStageScene();
	}
	
	
	
	/// <summary>
	/// Joins the rows of the assets stage.1 through stage.level into one list, split on the newline
	/// character.
	/// </summary>
	public void loadDataFile(string stage, int level) {
		dataFile = new List<string>();
		
		for(int i = 1; i <= level; i++) {
			TextAsset qafile = Resources.Load (stage+"."+i) as TextAsset;
			dataFile.AddRange(qafile.text.Split ("\n"[0]));
		}
	}
		
	public void loadQuestions() {
		
		// Slots 0–2 take difficulty 1, slots 3–5 take difficulty 2, and so on up to slots 12–14 at
		// difficulty 5.
		for(int level = 0; level < 5; level++) {
			for(int i=0; i < 3; i++) {
				questions[level*3 + i] = loadQ(level+1);
			}
		}
		
		currentQ=0;
		corrected=0;
	}
	
	public Question loadQ(int level) {
		// Samples random rows up to 5000 times for one with the wanted level. Each used row is
		// blanked, and a blank row yields fewer than seven fields and so parses to null, so it is
		// not drawn again. If every try fails, it leaves for the stage scene and returns null.
		for(int trial=0; trial<5000; trial++) {
			int r = UnityEngine.Random.Range(0,dataFile.Count);
			Question q = parseLine(dataFile[r]);
			
			if(q != null && q.LEVEL == level) {
				dataFile[r] = string.Empty;
				
				string[] ans = {q.A, q.B, q.C, q.D};
				// ANS is 1-based, so ANS 2 picks ans[1], the text of B.
				string correct = ans[q.ANS-1];
				
				int fANS = 0;
				
				// Fisher–Yates shuffle: each position i swaps with a random index in [i, 4).
				for (var i = 0; i < ans.Count() - 1; i++)
				{
					var temp = ans[i];
					int randomIndex = UnityEngine.Random.Range(i, ans.Count());
					ans[i] = ans[randomIndex];
					ans[randomIndex] = temp;
				}

				// Finds the correct text's new position. If two answers share the same text, the
				// first match wins.
				for (int i = 0; i < ans.Count(); i++)
				{
					if (ans[i] == correct)
					{
						fANS = i + 1;
						break;
					}
				}
			

				Question fQ = new Question(q.Q, ans[0], ans[1], ans[2], ans[3], fANS, q.LEVEL);
				return fQ;
			}
		}
	
		gm.backToStageScene();
		return null;
	}
	
	/// <summary>
	/// Field layout is A, B, C, D, question, answer number, level. Convert.ToInt32 throws on a
	/// non-numeric field.
	/// </summary>
	public Question parseLine(string line) {
		string[] args = SplitCsvLine(line);
		if(args.Length < 7) return null;
			
		Question q = new Question(args[4], args[0], args[1], args[2], args[3], Convert.ToInt32(args[5]), Convert.ToInt32(args[6]));
		return q;
		
	}
	
	/// <summary>
	/// Each match is one field. Surrounding quotes and whitespace are dropped, but backslash
	/// escapes are kept as written. With ExplicitCapture the named group "val" is group 1. For
	/// example, a, "b c" ,3 gives a, b c and 3.
	/// </summary>
	public string[] SplitCsvLine(string line)
	{


	    string pattern = @"
     # Match one value in valid CSV string.
     (?!\s*$)                                      # Don't match empty last value.
     \s*                                           # Strip whitespace before value.
     (?:                                           # Group for value alternatives.
       '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
     | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
     | (?<val>[^,'""\s\\]*(?:\s+[^,'""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
     )                                             # End group of value alternatives.
     \s*                                           # Strip whitespace after value.
     (?:,|$)                                       # Field ends on comma or EOS.
     ";
		string[] values = (from Match m in Regex.Matches(line, pattern,
                                                     RegexOptions.Multiline |
                                                     RegexOptions.ExplicitCapture |
                                                     RegexOptions.IgnorePatternWhitespace)
                       select m.Groups[1].Value).ToArray();
		
		return values;
	}
}

/// <summary>
/// An immutable row. ANS 1–4 stands for A–D.
/// </summary>
public class Question {
	private string q,a,b,c,d;
	private int ans;
	private int level;
	
	public Question(string _q, string _a, string _b, string _c, string _d, int _ans, int _level) {
		q = _q;
		a = _a;
		b = _b;
		c = _c;
		d = _d;
		ans = _ans;
		level= _level;
	}
	
	public string Q { get { return q;} }
	public string A { get { return a;} }
	public string B { get { return b;} }
	public string C { get { return c;} }
	public string D { get { return d;} }
	public int ANS { get { return ans;} }
	public string ANSstring { get { return ansToString(ans); } }
	
	public int LEVEL { get { return level;} }
	
	public static string ansToString(int a) {
		switch(a) {
			case 1:
				return "A";
			case 2:
				return "B";
			case 3:
				return "C";
			case 4:
				return "D";
		}
		// Any value outside 1–4 maps to an empty string.
		return string.Empty;
	}
}
