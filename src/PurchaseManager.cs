/*
 * Caches license and product data from Store and reports purchases to the host through static
 * delegates. The constructor subscribes to Store.LicenseChanged and calls RefreshCache, which
 * rebuilds license from Store.AppSold and, when returnProductInfoToWinPurchaseComponent is set,
 * hands it copies of Store.Prices and Store.Sold. Purchases call Store.Sell and report to
 * PurchaseCompleted with this instance's result flags, which turn true only once a license change
 * has been seen.
 */
using System.Collections.Generic;

namespace WinPlugin
{
	public class PurchaseManager
	{
        private bool PurchaseAppResult = false;
        private bool PurchaseProductResult = false;

		public const string APPLICATION = "APP";
		
		public static GetValidationSerever validation_server;
		public static GetStoreType store_type;
		public static LicenseInformation license;
		
		public static PurchaseResult PurchaseCompleted;
		public static CompleteInitialization returnProductInfoToWinPurchaseComponent;
		public static EnableFulfilledConsumable FulfilledConsumableNeedEnable;
		
		public delegate string GetValidationSerever();
		public delegate int GetStoreType();
		public delegate void CompleteInitialization(Dictionary<string, string> pricesFromStore, List<string> ownedItems);
		public delegate void PurchaseResult(bool result, string ProductID);
		public delegate void EnableFulfilledConsumable(string productID);
		
		public class LicenseInformation {
			public bool isTrial = false;
			public bool isActive = false;
		}
		
		public PurchaseManager(bool isNeedValidateApp = false)
		{
			Store.LicenseChanged += OnLicenseChanged;
			RefreshCache();

		}

		public static void RefreshCache()
		{
			license = new LicenseInformation { isActive = Store.AppSold, isTrial = !Store.AppSold };
			if (returnProductInfoToWinPurchaseComponent != null)
				returnProductInfoToWinPurchaseComponent(new Dictionary<string, string>(Store.Prices), new List<string>(Store.Sold));

		}

        public static bool IsFull
        {
            get
            {
                // False until RefreshCache has run; after it, isTrial is the inverse of isActive,
                // so this equals Store.AppSold.
                return license != null && license.isActive && !license.isTrial;
            }
        }

		public void ReportUnfulfilledConsumables()
		{
			// ToArray copies the IDs first because fulfil removes entries from Store.Unfulfilled
			// during the loop.
			foreach (var productID in Store.Unfulfilled.ToArray())
				fulfil(productID);

		}

		public static bool isProductActive(string ProductID)
		{
            return Store.Sold.Contains(ProductID);
		}
		
		public void PurchaseApp(bool isNeedValidate = false, string additionalVerifyData = "none")
		{
			Store.Sell(APPLICATION, false);
			PurchaseCompleted(PurchaseAppResult, APPLICATION);
		}
		
		public void PurchaseProduct(string ProductID, bool isConsumable = false, bool isNeedValidate = false, string additionalVerifyData = "none")
		{
			// Only a consumable whose Sell call returns true is fulfilled at once.
			if (Store.Sell(ProductID, isConsumable) && isConsumable)
				fulfil(ProductID);
			PurchaseCompleted(PurchaseProductResult, ProductID);
		}
		
		private void OnLicenseChanged()
		{
			PurchaseAppResult = true;
			PurchaseProductResult = true;
			RefreshCache();
		}

		static void fulfil(string productID)
		{
			// With no handler set, the product stays in Store.Unfulfilled so
			// ReportUnfulfilledConsumables can try it again later.
			if (FulfilledConsumableNeedEnable == null)
				return;
			FulfilledConsumableNeedEnable(productID);
			Store.Unfulfilled.Remove(productID);
		}
		public static string GetPrice(string ProductID, string defaultPrice)
		{
			return Store.Prices.TryGetValue(ProductID, out var price) ? price : defaultPrice;
		}
	}
}
