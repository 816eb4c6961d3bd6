/*
 * Friend button whose look follows GameState: once the friend is opened it shows the on sprite and
 * hides the coin, checked at Start and on each gameStateUpdated event while enabled. Clicking goes
 * to the parent CallPanel, which calls an opened friend or otherwise offers its purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendContact : MonoBehaviour {
	public int friendId;
	public int price;
	public Sprite character;
	public Sprite on;
	public float chance=0.5f;
	public string char_name=string.Empty;
	public GameObject coin;

	// Use this for initialization
	void Start () {
		this.stateUpdated ();
	}

	void stateUpdated(){
		if (GameState.instance.friendOpened (this.friendId)) {
			this.GetComponent<Image>().sprite=on;
			coin.SetActive(false);
		}
	}

	void OnEnable(){
		GameState.instance.gameStateUpdated += stateUpdated;
	}

	/// <summary>
	/// Unsubscribing here pairs with OnEnable, so disabled buttons stop receiving updates.
	/// </summary>
	void OnDisable(){
		GameState.instance.gameStateUpdated -= stateUpdated;
	}

	public void onClick(){
		if (GameState.instance.friendOpened (this.friendId)) {
				this.GetComponentInParent<CallPanel>().callFriend(this);
		} else {
				this.GetComponentInParent<CallPanel>().showPurchase(this);
		}
	
	}
}
