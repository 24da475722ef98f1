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

		}

		public static void RefreshCache()
		{

		}

        public static bool IsFull
        {
            get
            {
                // Always true, so the game always behaves as the full version.
                return true;
            }
        }

		public void ReportUnfulfilledConsumables()
		{

		}

		public static bool isProductActive(string ProductID)
		{
            return false;
		}
		
		public void PurchaseApp(bool isNeedValidate = false, string additionalVerifyData = "none")
		{
			// PurchaseCompleted must be assigned before this call, or it throws
			// NullReferenceException. The callback runs synchronously and reports false unless
			// OnLicenseChanged has run.
			PurchaseCompleted(PurchaseAppResult, APPLICATION);
		}
		
		public void PurchaseProduct(string ProductID, bool isConsumable = false, bool isNeedValidate = false, string additionalVerifyData = "none")
		{
			PurchaseCompleted(PurchaseProductResult, ProductID);
		}
		
		private void OnLicenseChanged()
		{
			// Sets both results to true, so later PurchaseApp and PurchaseProduct calls report
			// success.
			PurchaseAppResult = true;
			PurchaseProductResult = true;
		}
		public static string GetPrice(string ProductID, string defaultPrice)
		{
			// Returns defaultPrice unchanged, so callers always see their own fallback text.
			return defaultPrice;
		}
	}
}
