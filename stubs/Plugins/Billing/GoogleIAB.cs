// Stand-in for the Google Play billing plug-in: GoogleIAB, the calls to the billing service. Plain: the store
// lists only the products a test lists (ListProductForTest) and nothing is paid, so nothing is owned and every
// purchase fails, unless a test approves one with ApproveNextPurchaseForTest. Each call is logged
// ("GoogleIAB: ...") and kept in GoogleIAB.calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The billing service's calls. Answers come at once through GoogleIABManager's events.</summary>
public static class GoogleIAB
{
	/// <summary>Every line this stand-in logged, oldest first.</summary>
	public static readonly List<string> calls = new List<string>();

	// Kept as given; never read or decoded.
#pragma warning disable 0414
	private static string publicKey;
#pragma warning restore 0414

	private static bool bound;

	/// <summary>Products bought (through an approved purchase) and not yet consumed.</summary>
	private static readonly List<string> owned = new List<string>();

	/// <summary>Products whose next purchase a test approved.</summary>
	private static readonly List<string> approved = new List<string>();

	/// <summary>Products a test listed in the store, with their display prices.</summary>
	private static readonly Dictionary<string, string> listed = new Dictionary<string, string>();

	/// <summary>Binds the billing service, keeping the key as given; raises billingSupportedEvent.</summary>
	public static void init(string publicKey)
	{
		GoogleIAB.publicKey = publicKey;
		bound = true;
		Log("init");
		GoogleIABManager.RaiseBillingSupported();
	}

	/// <summary>Ends the binding; later calls fail until init.</summary>
	public static void unbindService()
	{
		bound = false;
		Log("unbindService");
	}

	/// <summary>Raises queryInventorySucceededEvent with the owned products and the store details of the listed ones asked for.</summary>
	public static void queryInventory(string[] skus)
	{
		Log("queryInventory [" + string.Join(", ", skus ?? new string[0]) + "]");
		if (!bound)
		{
			GoogleIABManager.RaiseQueryInventoryFailed("billing service not bound");
			return;
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach (string sku in owned)
		{
			purchases.Add(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
		}
		List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
		foreach (string sku in skus ?? new string[0])
		{
			if (listed.TryGetValue(sku, out string price))
			{
				details.Add(new GoogleSkuInfo(sku, price));
			}
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, details);
	}

	/// <summary>Raises purchaseFailedEvent; only a purchase a test approved succeeds (purchaseSucceededEvent).</summary>
	public static void purchaseProduct(string sku)
	{
		Log("purchaseProduct " + sku);
		if (!bound)
		{
			GoogleIABManager.RaisePurchaseFailed("billing service not bound");
			return;
		}
		if (!approved.Remove(sku))
		{
			GoogleIABManager.RaisePurchaseFailed("purchase of " + sku + " not completed: nothing was paid");
			return;
		}
		if (!owned.Contains(sku))
		{
			owned.Add(sku);
		}
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
	}

	/// <summary>Consumes an owned product (consumePurchaseSucceededEvent); for one not owned, consumePurchaseFailedEvent.</summary>
	public static void consumeProduct(string sku)
	{
		Log("consumeProduct " + sku);
		if (!bound)
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("billing service not bound");
			return;
		}
		if (!owned.Remove(sku))
		{
			GoogleIABManager.RaiseConsumePurchaseFailed(sku + " is not owned");
			return;
		}
		GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased));
	}

	/// <summary>
	/// For tests only (the game never calls it): the next purchaseProduct of this product succeeds and the product
	/// is owned until consumed.
	/// </summary>
	public static void ApproveNextPurchaseForTest(string sku)
	{
		approved.Add(sku);
		Log("test approved the next purchase of " + sku);
	}

	/// <summary>
	/// For tests only (the game never calls it): the store lists this product at that display price (e.g. "$0.99"),
	/// so queryInventory reports its details; a null price takes it off the list.
	/// </summary>
	public static void ListProductForTest(string sku, string price)
	{
		if (price == null)
		{
			listed.Remove(sku);
			return;
		}
		listed[sku] = price;
		Log("test listed " + sku + " at " + price);
	}

	private static void Log(string line)
	{
		line = "GoogleIAB: " + line;
		calls.Add(line);
		Debug.Log(line);
	}
}
