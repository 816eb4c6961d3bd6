/*
 * Fills three digit labels with a market pack's price, coin amount and bonus potions, read from
 * the store catalogue at start, and starts a market purchase of that pack on click.
 */
using UnityEngine;
using Soomla.Store;
using System;

public class BuyButton : MonoBehaviour {
	public string itemId;
	public DigitLabel coinsLabel;
	public DigitLabel priceLabel;
	public DigitLabel itemsLabel;

	float price = 99.99f;
	int coins = 1000000;
	int items = 10;

	// Use this for initialization
	void Start () {
		VirtualCurrencyPack pack = StoreInfo.GetPurchasableItemWithProductId (this.itemId) as VirtualCurrencyPack;
		// The price in micro-units is divided by a million, so 990000 shows as 0.99.
		price = (pack.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceMicros / 1000000f;
		coins = pack.CurrencyAmount;
		items = IAPAssets.potionsForPack (this.itemId);
		coinsLabel.updateLabel (coins);
		priceLabel.updateLabel (Convert.ToDecimal (price));
		itemsLabel.updateLabel (items);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		StoreInventory.BuyItem (this.itemId);
	}
}
