// Stand-in for the OpenIAB billing plug-in (namespace OnePF): billing is reported supported, every
// purchase is refused as unpaid (it prints "OpenIAB: purchase of <sku> refused: unpaid"), and the
// inventory holds no purchase unless a test puts one there with OpenIAB.AddTestPurchase. Events
// reach OpenIABEventManager on the next frame, as the store's answers do.
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_SKIP
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public int checkInventoryTimeoutMs;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public string[] prefferedStoreNames = new string[0];
		public string[] availableStoreNames = new string[0];
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }

		public static Purchase CreateForIOS(string sku, string receipt)
		{
			JSON json = new JSON();
			json.fields.Add("productId", sku);
			return new Purchase { Sku = sku, Signature = receipt, OriginalJson = json.serialized };
		}

		public override string ToString()
		{
			return "Purchase " + Sku;
		}
	}

	public class Inventory
	{
		internal readonly List<Purchase> purchases = new List<Purchase>();

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(purchases);
		}
	}

	public static class OpenIAB
	{
		// Billing result code the stand-in answers every purchase with (the store's "error").
		private const int UnpaidErrorCode = 6;

		private static readonly Inventory inventory = new Inventory();

		/// <summary>
		/// Tests only: puts a paid purchase into the inventory. Nothing else makes a purchase.
		/// </summary>
		public static void AddTestPurchase(Purchase purchase)
		{
			inventory.purchases.Add(purchase);
		}

		public static void init(Options options)
		{
			OpenIABEventManager.Post(() => OpenIABEventManager.RaiseBillingSupported());
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			// What the store's own purchase screen would tell the user.
			UnityEngine.Debug.Log("OpenIAB: purchase of " + sku + " refused: unpaid");
			OpenIABEventManager.Post(() => OpenIABEventManager.RaisePurchaseFailed(UnpaidErrorCode, "unpaid: " + sku));
		}

		public static void queryInventory()
		{
			OpenIABEventManager.Post(() => OpenIABEventManager.RaiseQueryInventorySucceeded(inventory));
		}

		public static void consumeProduct(Purchase purchase)
		{
			inventory.purchases.Remove(purchase);
			OpenIABEventManager.Post(() => OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase));
		}
	}
}
