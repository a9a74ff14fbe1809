/*
 * Runs Google Play in-app billing for bank items, whose product ids are IAP_PREFIX plus the item
 * type name. The lazily created singleton subscribes its handlers to GoogleIABManager events in
 * OnEnable and removes them in OnDisable. SetRealCurrencyItems starts billing through
 * CheckProductsGeneric and Initialize. The support event then queries those items, and
 * QuerySucceeded records donation ownership, consumes other owned products and writes prices into
 * the inventory before refreshing BankView. BuyItem starts one purchase at a time. On success
 * BankView is notified and non-donation products are consumed, and every failure path clears the
 * pending flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class IAPManager : MonoBehaviour 
{
	private bool DEBUG_wipeAllPurchases = false;
	private bool DEBUG_VerboseIAPLogging = false;

	/// <summary>
	/// True only after a query returned at least one SKU; it is reset on enable, query failure,
	/// lost connection, unbind and Clear.
	/// </summary>
	public bool HaveProductList
	{
		get{return haveProductList;}
	}

	public const string IAP_PREFIX = "com.telnotia.irvinelive1.";
	
	//! This is the RSA public key to decode
	private const string PUBLIC_KEY_MOD = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	public const string CHARS = "ABCDEFGHIJLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxy+/";
	
	private bool haveProductList = false;
	
	private string checkString;

	//keep track of if the user donated (therefore purchased this no ads upgrade)
	private bool madeDonationPurchase = false;
	/// <summary>
	/// Set by BuyItem and cleared by EndPurchase; while it is set, BuyItem refuses further
	/// purchases and a consume success re-buys the consumed product.
	/// </summary>
	private bool isPurchasing;
	/// <summary>
	/// Only BillingSupported sets this to true, so every BuyItem call fails until billing reports
	/// support.
	/// </summary>
	private bool billingSupported = false;
	/// <summary>
	/// Items whose SKUs are queried; this is null until SetRealCurrencyItems, which
	/// DEBUGConsumeAllPurchases checks.
	/// </summary>
	private List<InventoryItem> realCurrencyItems;

    //regex to extract purchase price from SKU string
    private Regex priceFormatter = new Regex("[0-9,.]{1,}");

    //singleton stuff
    private static IAPManager instance;
    /// <summary>
    /// Creates a new persistent manager on first use and does not search the scene for one;
    /// AddComponent runs OnEnable, so the handlers are subscribed at once.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
			if(instance == null)
			{
				GameObject go = new GameObject("IAPManager");
				instance = go.AddComponent<IAPManager>();

				DontDestroyOnLoad(go);
			}
			return instance;
        }
    }

    /// <summary>
    /// Destroying the GameObject runs OnDisable, which unsubscribes the handlers, and the next
    /// Instance access builds a fresh manager.
    /// </summary>
    public static void ClearInstance()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }
	
	void OnEnable()
	{
		// Each enable starts without a product list, so prices show only after a new query
		// succeeds.
		haveProductList = false;
		// Listen to billing events
		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededAndroid;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailed;
	}
	
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= BillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= QueryFailed;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededAndroid;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailed;
	}

	/// <summary>
	/// Builds one id per item, e.g. type Foo becomes IAP_PREFIX + "Foo"; an empty list sends no
	/// query.
	/// </summary>
	public void RequestProductDataAndroid(List<InventoryItem> storeItems)
	{
		if(DEBUG_VerboseIAPLogging){Debug.Log("starting product request");}
		List<string> idList = new List<string>();
		foreach(InventoryItem item in storeItems)
		{
			idList.Add(GetIdFromItem(item));
			if(DEBUG_VerboseIAPLogging) 
			{
				Debug.Log("requesting product id: " + GetIdFromItem(item) + "; count was: " + idList.Count);
			}
		}
		if(idList.Count > 0)
		{
			GoogleIAB.queryInventory(idList.ToArray());
		}
	}

	public void RequestProductDataAndroid(string productId)
	{
		GoogleIAB.queryInventory(new string[]{productId});
	}
	
	public void BillingSupported()
	{
		if(DEBUG_VerboseIAPLogging){Debug.Log("Billing supported!");}
		billingSupported = true;
		// Queries only when prices are not yet known; results arrive in QuerySucceeded or
		// QueryFailed.
		if(!haveProductList)
		{
			RequestProductDataAndroid(realCurrencyItems);
		}
	}

	public void DEBUGConsumeAllPurchases()
	{
		if(Debug.isDebugBuild)
		{
			if(realCurrencyItems == null)
			{
				//happens if no internet connection on game startup
				return;
			}
			// This flag is one-shot: the next query result consumes every owned purchase and then
			// clears it.
			DEBUG_wipeAllPurchases = true;
			RequestProductDataAndroid(realCurrencyItems);
		}
	}
	
	public void BillingNotSupported(string error)
	{
		Debug.Log("Billing not supported");
		billingSupported = false;
	}
	
	public void QuerySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		if(DEBUG_VerboseIAPLogging)
		{
			Debug.Log("###KAR### START purchases debug. length is: " + purchases.Count);
			foreach(GooglePurchase purchase in purchases)
			{
				Debug.Log( purchase.ToString() );
			}
			Debug.Log("###KAR### END purchases debug");
		}

		if(Debug.isDebugBuild && DEBUG_wipeAllPurchases)
		{
			Debug.Log("###KAR### WARNING: consuming all purchased items");
			foreach(GooglePurchase purchase in purchases)
			{
				Debug.Log("###KAR### consuming : " + purchase.productId + " : "+ purchase.purchaseState );
				GoogleIAB.consumeProduct(purchase.productId);
			}
			DEBUG_wipeAllPurchases = false;

			//this makes this work for some reason?!
			madeDonationPurchase = false;
		}

		//check for donation purchases coming in
		madeDonationPurchase = false;
		// Donation ownership is recomputed from scratch on each result. Only a Purchased product
		// whose id minus the prefix is exactly "donation" sets it, and every other product is
		// consumed, so the account keeps no other SKU.
		foreach(GooglePurchase purchase in purchases)
		{
			if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded || purchase.purchaseState == GooglePurchase.GooglePurchaseState.Canceled)
			{
				Debug.Log("###KAR### WARNING: consuming cancelled/refunded product : " + purchase.productId + " : "+ purchase.purchaseState );
				GoogleIAB.consumeProduct(purchase.productId);
			}

			if(GetTypeFromId(purchase.productId).Equals("donation") && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				madeDonationPurchase = true;
			}
			else
			{
				Debug.Log("###KAR### WARNING: consuming extra product (how did this happen??) : " + purchase.productId);
				GoogleIAB.consumeProduct(purchase.productId);
			}
		}

		if(skus.Count > 0)
		{
			if(DEBUG_VerboseIAPLogging){Debug.Log("We're getting the price information");}
			
			InventoryItem item;
			foreach ( GoogleSkuInfo skuInfo in skus )
			{
				// Maps each SKU back to its Bank-group inventory item through the type name.
				item = GetItemFromId(skuInfo.productId);

                //HACK: regex convert price string to double to make things a lot easier for converting to Nuts
                Match priceMatch = priceFormatter.Match(skuInfo.price);
                // A value of -1 remains only for logging when the price string holds no digits; in
                // that case only the display text is updated.
                double priceValue = -1;
                if (priceMatch.Success)
                {
                    // The regex takes the first run of digits, commas and dots, e.g. "$0.99" gives
                    // "0.99" and so 0.99, while the raw string is kept for display.
                    priceValue = System.Convert.ToDouble(priceMatch.Groups[0].Value);
                    item.UpdatePrice(priceValue, skuInfo.price);
                }
                else
                {
                    item.UpdateDisplayPrice(skuInfo.price);
                }
				
				if(DEBUG_VerboseIAPLogging){Debug.Log("price value is now: " + priceValue);}
			}
			// Set only when at least one SKU came back; an empty SKU list leaves the earlier state
			// unchanged and does not refresh BankView.
			haveProductList = true;
			if(BankView.Instance != null)
			{
				BankView.Instance.UpdateBondDisplay();
			}
		}
	}
	
	public void QueryFailed(string error)
	{
		Debug.Log("IAPManager: QueryInventory Failed. Error: " + error);
		// A failed query also drops any pending purchase, and BankView is refreshed without a
		// product list.
		EndPurchase();
		haveProductList = false;
		if(BankView.Instance != null)
		{
			BankView.Instance.UpdateBondDisplay();
		}
	}

	public void PurchaseSucceededAndroid( GooglePurchase purchase )
	{
		if(DEBUG_VerboseIAPLogging){Debug.Log("Starting purchase succeeded. purchase: " +  purchase.productId);}
		
		string bondType = GetTypeFromId(purchase.productId);

		// BankView gets the bond type, the id without the prefix, before any consume starts.
		BankView.Instance.OnPurchase(bondType);

		// This must run before consumeProduct below; otherwise ConsumePurchaseSucceeded would see
		// isPurchasing set and buy the product again.
		EndPurchase();

		if(bondType.Equals("donation"))
		{
			madeDonationPurchase = true;
		}
		else
		{
			GoogleIAB.consumeProduct( purchase.productId );
		}
	}

	/// <summary>
	/// HACK: we do this whole consume in order to purchase thing to fix some issues with people finding and buying disabled
	/// SKUs of bonds. This makes sure their device doesn't own any one-time-buy SKUs when they click to purchase one.
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	public void ConsumePurchaseSucceeded( GooglePurchase purchase )
	{
		if(DEBUG_VerboseIAPLogging){Debug.Log("ConsumePurchaseSucceeded! packageName was: " + purchase.productId);}

		// Consumes from QuerySucceeded or after a completed purchase run with isPurchasing false,
		// so they start nothing here.
		if(isPurchasing)
		{
			GoogleIAB.purchaseProduct(purchase.productId);
		}
	}

	public void ConsumePurchaseFailed( string error )
	{
		Debug.Log("Consume purchase failed. Error: " + error);
	}
	
	public void Initialize()
	{
		// Passes the key constant through two character replacements, applied in this order, then
		// starts billing; a supported or not-supported event follows.
		GoogleIAB.init(PUBLIC_KEY_MOD.Replace( '9', 'p' ).Replace( '[', '9' ));
	}

	public void UnbindService()
	{
		haveProductList = false;

		GoogleIAB.unbindService();
	}
	
	// Utility method to generate payload strings
	private string GeneratePayload()
	{
		string payloadString = string.Empty;
		int length = UnityEngine.Random.Range(15, 20);
		for( int i = 0; i < length; ++i )
			payloadString += CHARS[UnityEngine.Random.Range(0, CHARS.Length)];
		
		return payloadString;
	}

	//if we lost the connection call this so that all buy buttons go away
	public void LostConnection()
	{
		Debug.Log("calling lost connection");
		if(BankView.Instance != null)
		{
			haveProductList = false;
			BankView.Instance.UpdateBondDisplay();
		}
	}

	/// <summary>
	/// Strips the prefix, parses the rest to an item type and looks it up in the Bank group, so
	/// GlobalStorage must have loaded the inventory first.
	/// </summary>
	public InventoryItem GetItemFromId(string productId)
	{
		string bondType = GetTypeFromId(productId);

		InventoryGroup iapItems = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Bank);
		InventoryItem item = iapItems.GetItemByType(InventoryItem.GetTypeFromString(bondType));
		return item;
	}

	public string GetIdFromItem(InventoryItem item)
	{
		string bondType = item.Type.ToString();
		bondType = IAP_PREFIX + bondType;
		return bondType;
	}

	public string GetTypeFromId(string productId)
	{
		// Replace removes the prefix wherever it appears, and an id without the prefix is returned
		// unchanged.
		string bondType = productId.Replace(IAP_PREFIX, string.Empty);
		return bondType;
	}
	
	public void SetRealCurrencyItems(List<InventoryItem> itemList)
	{
		// When offline, this only stores the list; billing starts when CheckProductsGeneric is
		// later called with the network reachable.
		realCurrencyItems = itemList;
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			CheckProductsGeneric();
		}
	}

	public void PurchaseFailed(string error)
	{
		Debug.Log("PurchaseFailed " + error);
		EndPurchase();
		// An offline failure also clears the product list through LostConnection, and the failure
		// popup runs as a coroutine on this manager in either case.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			LostConnection();
		}

        StartCoroutine(BankView.Instance.PurchaseFailedPopup());
	}

	private void EndPurchase()
	{
		Debug.Log("setting isPurchasing false!");
		isPurchasing = false;
	}

	public bool BuyItem( string packTitle )
	{
		bool hasMadePurchase = false;

        string productId = packTitle;
		// packTitle is an item type name, e.g. "donation" becomes IAP_PREFIX + "donation".
		productId = IAP_PREFIX + packTitle;
		
		Debug.Log("trying to buy " + productId);

		// Returns true only when the request was sent; a second call while a purchase is pending,
		// or before billing support, returns false.
		if(!isPurchasing && billingSupported)
		{
			Debug.Log("billing supported and isPurchasing false! going ahead with purchase");
			isPurchasing = true;
			hasMadePurchase = true;

			currentPurchase = productId;
			
			GoogleIAB.purchaseProduct(productId);
		}
		else
		{
			Debug.Log("not proceeding! billingSupported: " + billingSupported + "; isPurchasing: " + isPurchasing);
		}
		
		return hasMadePurchase;
	}

	public void CheckProductsGeneric()
	{
		// Initializes billing when no product list is held and the network is reachable; otherwise
		// it only refreshes BankView if one exists.
		if(!IAPManager.Instance.HaveProductList && Application.internetReachability != NetworkReachability.NotReachable)
		{
			Initialize();
		}
		else if(BankView.Instance != null)
		{
			BankView.Instance.UpdateBondDisplay();
		}
	}

	public void Clear()
	{
		haveProductList = false;
	}

	private string currentPurchase;

	public bool GetHasDonated()
	{
		// False until a query reports a purchased donation or a donation purchase succeeds, and
		// the next query result recomputes it.
		return madeDonationPurchase;
	}

	public bool IsPurchasing
	{
		get{return isPurchasing;}
	}
}
