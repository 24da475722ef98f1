// Stand-in for the app store. It answers unpaid: it sells nothing unless a test's own call sets Paid.
using System.Collections.Generic;

namespace WinPlugin {
	static class Store {
		public static bool AppSold, Paid;
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
		public static readonly List<string> Sold = new List<string>(), Unfulfilled = new List<string>();
		public static event System.Action LicenseChanged;

		public static bool Sell(string productID, bool isConsumable) {
			if (!Paid)
				return false;
			if (productID == PurchaseManager.APPLICATION)
				AppSold = true;
			else
				(isConsumable ? Unfulfilled : Sold).Add(productID);
			LicenseChanged?.Invoke();
			return true;
		}
	}
}
