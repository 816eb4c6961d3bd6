using UnityEngine;

public class PurchasePrompt : MonoBehaviour {
	public DigitLabel priceLabel;
	string stage;
	int level;
	FriendContact friend;

	/// <summary>
	/// Activated before the price is drawn, so the label's Awake does not draw its default over it.
	/// </summary>
	public void show(string stage, int level, int price) {
		this.stage = stage;
		this.level = level;
		this.friend = null;
		this.gameObject.SetActive(true);
		this.priceLabel.updateLabel(price);
	}

	public void show(FriendContact friend) {
		this.friend = friend;
		this.gameObject.SetActive(true);
		this.priceLabel.updateLabel(friend.price);
	}

	public void onConfirm() {
		if (this.friend != null) {
			GameManager.instance.purchaseFriend(this.friend.friendId);
		} else {
			GameManager.instance.purchaseLevel(this.stage, this.level);
		}
	}
}
