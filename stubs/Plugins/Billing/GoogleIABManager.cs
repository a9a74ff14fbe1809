// Stand-in for the Google Play billing plug-in: GoogleIABManager, the events by which the billing service answers.
using System;
using System.Collections.Generic;

/// <summary>The billing service's answers, raised by GoogleIAB's calls.</summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>Never raised here: the stand-in always supports billing.</summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		billingSupportedEvent?.Invoke();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		queryInventorySucceededEvent?.Invoke(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		queryInventoryFailedEvent?.Invoke(error);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		purchaseSucceededEvent?.Invoke(purchase);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		purchaseFailedEvent?.Invoke(error);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		consumePurchaseSucceededEvent?.Invoke(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		consumePurchaseFailedEvent?.Invoke(error);
	}
}
