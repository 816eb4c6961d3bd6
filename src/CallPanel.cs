/*
 * Runs a call to a friend. callFriend shows the calling panel, and three seconds later the calling
 * coroutine hides it. It then shows the no-answer panel when friendId is 1, and the answering
 * panel for any other friend.
 */
using UnityEngine;
using System.Collections;

public class CallPanel : MonoBehaviour {
	public PurchasePrompt prompt;
	public GameObject callingPanel;
	public AnsweringPanel answeringPanel;
	public GameObject noanswerPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show() {
		this.gameObject.SetActive(true);
	}

	public void showPurchase(FriendContact friend) {
		prompt.show(friend);
	}

	public void callFriend(FriendContact friend) {
		this.callingPanel.SetActive(true);
		StartCoroutine(calling(friend));
	}
	
	IEnumerator calling(FriendContact friend){
		yield return new WaitForSeconds(3.0f);

		this.callingPanel.SetActive(false);
		if (friend.friendId == 1)
		{ // No answer
			noanswerPanel.SetActive(true);
		} else
		{ // answering
			answeringPanel.show(friend);
		}
	}
}
