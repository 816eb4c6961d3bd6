// Stand-in for the app store's billing service: answers unpaid unless a test sets Pays.
namespace Soomla.Store {
	public static class MarketBilling {
		public static bool Pays;

		internal static bool Buy(MarketItem item) {
			return Pays;
		}
	}
}
