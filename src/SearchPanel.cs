/*
 * Shows the current question and, when clicked, rolls whether to reveal its answer. A hit shows
 * the answer sprite and passes the answer on as the tip, and either way the panel hides itself 2 s
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SearchPanel : MonoBehaviour {
	public Text question;
	public GameObject links;
	public Sprite[] answers;
	public Image answer;
	public GameObject notFound;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show()
	{
		this.question.text = QAController.instance.currentQuestion ().Q;
		gameObject.SetActive (true);
	}

	public void OnClick()
	{
		StartCoroutine (clicked ());
	}

	IEnumerator clicked()
	{
		this.links.SetActive (false);
		// The upper bound is exclusive, so r is 1, 2 or 3 and one roll in three shows notFound.
		int r = Random.Range (1, 4);
		if (r == 1) {
			this.notFound.SetActive(true);
		}
		else {
			this.answer.sprite = answers [QAController.instance.currentQuestion ().ANS - 1];
			this.answer.gameObject.SetActive (true);
			QAController.instance.setTipAnswer(QAController.instance.currentQuestion().ANS);
		}
		yield return new WaitForSeconds (2);
		gameObject.SetActive (false);
	}
}
