/*
 * Steps through quiz data for review. Each stage name loads a text resource split into lines, and
 * each line is parsed as CSV into a Question, shown with its four answers and the correct one in
 * red. next and prev move within a stage, while nextS and prevS change stage and restart at its
 * first line. currentStage and currentQ form the shared cursor that these methods move before
 * loadQuestion redraws.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.UI;

public class QTester : MonoBehaviour {
	public Text questionText;
	public Text answerAText;
	public Text answerBText;
	public Text answerCText;
	public Text answerDText;
	public Text qno;
	public Text level;
	public string[] stages;
	int currentStage;

	public Text tipAnswer;

	List<string>  dataFile;

	int currentQ;
	
	// Use this for initialization
	void Start () {
		// Starting one below zero lets nextS advance to stage 0 and load it.
		currentStage = -1;
		nextS ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void next()
	{
		// next and prev do not clamp, so past either end each step only shows the boundary message
		// until the index is back in range.
		this.currentQ++;
		this.loadQuestion ();
	}

	public void prev()
	{
		this.currentQ--;
		this.loadQuestion ();
	}

	public void nextS()
	{
		// Stops at the last stage, as prevS stops at the first.
		if (this.currentStage >= this.stages.Length - 1)
			return;
		this.currentStage++;
		this.loadDataFile (this.stages [this.currentStage]);
		this.currentQ = 0;
		this.loadQuestion ();
	}

	public void prevS()
	{
		if (this.currentStage <= 0)
			return;
		this.currentStage--;
		this.loadDataFile (this.stages [this.currentStage]);
		this.currentQ = 0;
		this.loadQuestion ();
	}

	public void loadDataFile(string stage)
	{
		this.dataFile = new List<string> ();
		TextAsset res = Resources.Load(stage) as TextAsset;
		// Splits on the newline character only. An empty line, such as one after a final newline,
		// yields no fields and shows the error text.
		this.dataFile.AddRange (res.text.Split("\n"[0]));
		this.level.text = stage;
	}

	public void loadQuestion()
	{
		if (this.currentQ < 0) {
			this.questionText.text = "Start of question list";
			return;
		}
	
		if (this.currentQ >= this.dataFile.Count) {
			this.questionText.text = "End of question list";
			return;
		}

		Question q = this.parseLine (this.dataFile [this.currentQ]);
		if (q == null) {
			this.questionText.text = "Error loading this question";
			return;
		}

		this.qno.text = (this.currentQ + 1).ToString ();
		this.questionText.text = q.Q;
		this.answerAText.text = q.A;
		this.answerBText.text = q.B;
		this.answerCText.text = q.C;
		this.answerDText.text = q.D;
		this.tipAnswer.text = q.LEVEL.ToString ();
		// ANS 1 to 4 marks A to D; any other value leaves all four black.
		this.answerAText.color = q.ANS == 1 ? Color.red : Color.black;
		this.answerBText.color = q.ANS == 2 ? Color.red : Color.black;
		this.answerCText.color = q.ANS == 3 ? Color.red : Color.black;
		this.answerDText.color = q.ANS == 4 ? Color.red : Color.black;

	}

	public Question parseLine(string line)
	{
		// Field order is A, B, C, D, Q, ANS, LEVEL, with fields 0 to 3 as answers A to D and field
		// 4 as the question text; lines with fewer than 7 fields are rejected.
		string[] tk = this.SplitCsvLine (line);
		if (tk.Length < 7) 
			return null;
		// Convert.ToInt32 throws on a non-numeric ANS or LEVEL field rather than returning null.
		Question q = new Question (tk [4], tk [0], tk [1], tk [2], tk [3], Convert.ToInt32 (tk [5]), Convert.ToInt32 (tk [6]));
		return q;
	}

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
		// ExplicitCapture drops unnamed groups, so val is group 1; e.g. a, "b,c" ,3 gives a, b,c
		// and 3.
		string[] result =Regex.Matches(line, pattern, RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace)
			          .Cast<Match>()
				                   .Select(m => m.Groups[1].Value)
							               .ToArray();
		return result;
	}

}
