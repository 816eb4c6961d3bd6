/*
 * Shows a phoned friend's reply to the current question and then reports a suggested answer. show
 * fills in the reply text and the friend's portrait, then starts showAnswer. That coroutine waits
 * two seconds and picks a right or wrong letter by rolling against the friend's chance. It shows
 * the letter's sprite for two more seconds, passes the letter number to QAController.setTipAnswer
 * and hides the parent CallPanel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AnsweringPanel : MonoBehaviour {
	public Image character;
	public Text response;
	public Image answer;
	// The response text the scene holds, kept so each call starts from it.
	string responseText;

	void Awake () {
		responseText = this.response.text;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show(FriendContact friend) {
		this.gameObject.SetActive(true);
		this.response.text = friend.char_name + QAController.instance.currentQuestion().Q + responseText;
		this.character.sprite = friend.character;
		StartCoroutine(showAnswer(friend, QAController.instance.currentQuestion()));
	}

	IEnumerator showAnswer(FriendContact friend, Question q) {
		yield return new WaitForSeconds(2.0f);
		float r = Random.value;
		int showAnswer;
		// Random.value lies in 0 to 1, so a chance of 0.7 gives the right letter about 70% of the
		// time, and a chance of 1 always does.
		if (r <= friend.chance)
		{ // correct answer
			this.answer.sprite = Resources.Load<Sprite>(q.ANSstring);
			answer.gameObject.SetActive(true);
			showAnswer = q.ANS;
		} else
		{ // wrong answer
			// Range(1,4) yields 1 to 3, and a roll equal to the right answer moves up by one. With
			// ANS 2, a roll of 2 becomes 3, and D (4) can come up only when ANS is 3.
			int offset = Random.Range(1,4);
			if (offset == q.ANS)
				offset += 1;
			string[] ans = { "A", "B", "C", "D" };
			this.answer.sprite = Resources.Load<Sprite>(ans[offset-1]);
			showAnswer = offset;
		}
		answer.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);

		QAController.instance.setTipAnswer(showAnswer);
		GetComponentInParent<CallPanel>().gameObject.SetActive(false);
	}
}
