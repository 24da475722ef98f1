// Stand-in for the app store, which these machines lack. It answers unpaid: it sells nothing unless a test's own call sets Paid.
using System;
using System.Collections.Generic;

namespace WinPlugin {
	static class Store {
		public static bool AppActive, AppTrial = true, Paid;
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
		public static readonly List<string> Sold = new List<string>(), Unfulfilled = new List<string>();
		public static event Action LicenseChanged;

		public static bool Sell(string productID, bool isConsumable) {
			if (!Paid)
				return false;
			if (productID != PurchaseManager.APPLICATION)
				(isConsumable ? Unfulfilled : Sold).Add(productID);
			else {
				AppActive = true;
				AppTrial = false;
			}
			LicenseChanged?.Invoke();
			return true;
		}
	}
}
