// Replacement for the Soomla store library: only the members the game calls.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public abstract class VirtualItem {
		public string Name { get; }
		public string Description { get; }
		public string ItemId { get; }

		protected VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType { get; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount { get; }
		public string CurrencyItemId { get; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class SingleUseVG : VirtualGood {
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	/// <summary>
	/// Both arguments are dropped and no category is kept, unlike Soomla, which keeps categories in
	/// its store data.
	/// </summary>
	public class VirtualCategory {
		public VirtualCategory(string name, List<string> goodItemIds) {
		}
	}

	public abstract class PurchaseType {
	}

	public class MarketItem {
		public string ProductId { get; }
		public long MarketPriceMicros { get; }

		public MarketItem(string productId, double price) {
			ProductId = productId;
			MarketPriceMicros = (long)Math.Round(price * 1000000);
		}
	}

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem { get; }

		public PurchaseWithMarket(string productId, double price) {
			MarketItem = new MarketItem(productId, price);
		}
	}

	public class PurchaseWithVirtualItem : PurchaseType {
		public string TargetItemId { get; }
		public int Amount { get; }

		public PurchaseWithVirtualItem(string targetItemId, int amount) {
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	public class InsufficientFundsException : Exception {
	}

	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public static class SoomlaStore {
		/// <summary>
		/// Only currencies, goods and packs are stored; the version and categories are never read,
		/// unlike Soomla's store, which keeps categories too.
		/// </summary>
		public static void Initialize(IStoreAssets assets) {
			StoreInfo.items.Clear();
			StoreInfo.products.Clear();
			foreach (VirtualItem i in assets.GetCurrencies()) {
				StoreInfo.Add(i);
			}
			foreach (VirtualItem i in assets.GetGoods()) {
				StoreInfo.Add(i);
			}
			foreach (VirtualItem i in assets.GetCurrencyPacks()) {
				StoreInfo.Add(i);
			}
		}
	}

	public static class StoreInfo {
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static Dictionary<string, PurchasableVirtualItem> products = new Dictionary<string, PurchasableVirtualItem>();

		internal static void Add(VirtualItem item) {
			items.TryAdd(item.ItemId, item);
			PurchasableVirtualItem p = item as PurchasableVirtualItem;
			PurchaseWithMarket m = p == null ? null : p.PurchaseType as PurchaseWithMarket;
			if (m != null) {
				products.TryAdd(m.MarketItem.ProductId, p);
			}
		}

		public static VirtualItem GetItemByItemId(string itemId) {
			VirtualItem i;
			return items.TryGetValue(itemId, out i) ? i : null;
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) {
			PurchasableVirtualItem i;
			return products.TryGetValue(productId, out i) ? i : null;
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance(string itemId) {
			string v = KeyValueStorage.GetValue("soomla.balance." + itemId);
			return string.IsNullOrEmpty(v) ? 0 : int.Parse(v);
		}

		/// <summary>
		/// An unknown item id throws nothing here: a balance is still stored under it and no event
		/// fires, unlike Soomla, which throws VirtualItemNotFoundException.
		/// </summary>
		public static void GiveItem(string itemId, int amount) {
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			int old = GetItemBalance(itemId);
			int now = (int)Math.Clamp((long)old + amount, 0, item is LifetimeVG ? 1 : int.MaxValue);
			if (now == old) {
				return;
			}
			KeyValueStorage.SetValue("soomla.balance." + itemId, now.ToString());
			if (item is VirtualCurrency) {
				StoreEvents.CurrencyBalanceChanged((VirtualCurrency)item, now, now - old);
			} else if (item is VirtualGood) {
				StoreEvents.GoodBalanceChanged((VirtualGood)item, now, now - old);
			}
		}

		public static void TakeItem(string itemId, int amount) {
			GiveItem(itemId, -amount);
		}

		public static void BuyItem(string itemId) {
			BuyItem(itemId, "");
		}

		/// <summary>
		/// A market purchase is settled at once from MarketBilling.Pays, and an unpaid one returns
		/// with no event, unlike Soomla, where the store answers later through purchase or
		/// cancellation events.
		/// </summary>
		public static void BuyItem(string itemId, string payload) {
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (item is LifetimeVG && GetItemBalance(itemId) > 0) {
				return;
			}
			PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
			if (price != null) {
				if (GetItemBalance(price.TargetItemId) < price.Amount) {
					throw new InsufficientFundsException();
				}
				TakeItem(price.TargetItemId, price.Amount);
			} else if (!MarketBilling.Buy(((PurchaseWithMarket)item.PurchaseType).MarketItem)) {
				return;
			}
			GiveItem(itemId, 1);
			StoreEvents.ItemPurchased(item, payload);
		}
	}

	public static class StoreEvents {
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void CurrencyBalanceChanged(VirtualCurrency c, int balance, int added) {
			OnCurrencyBalanceChanged?.Invoke(c, balance, added);
		}

		internal static void GoodBalanceChanged(VirtualGood g, int balance, int added) {
			OnGoodBalanceChanged?.Invoke(g, balance, added);
		}

		internal static void ItemPurchased(PurchasableVirtualItem item, string payload) {
			OnItemPurchased?.Invoke(item, payload);
		}
	}

	public class VirtualItemReward : Reward {
		string itemId;
		int amount;

		public VirtualItemReward(string id, string name, string associatedItemId, int amount) : base(id, name) {
			itemId = associatedItemId;
			this.amount = amount;
		}

		protected override void GiveReward() {
			StoreInventory.GiveItem(itemId, amount);
		}
	}
}
