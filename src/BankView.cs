using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The real-money bank: one PurchaseBtn row per store-enabled Bank item, priced by the app store
/// through IAPManager. A tap buys the row's pack through IAPManager.BuyItem (a nut pack with bonds);
/// IAPManager reports back through the static Instance, which is the bank view last opened.
/// </summary>
public class BankView : MonoBehaviour
{
	/// <summary>
	/// Rows given by the scene; Init fills them in catalogue order and hides the ones left over.
	/// </summary>
	public PurchaseBtn[] purchaseBtns;
	
	public event Action OnCurrencyPurchase;
	
	/// <summary>
	/// The catalogue item shown by each row, at the row's index; null for a hidden row.
	/// </summary>
	private InventoryItem[] rowItems;
	
	private static BankView instance;
	public static BankView Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
	
	void OnEnable()
	{
		foreach(PurchaseBtn purchaseBtn in purchaseBtns)
		{
			purchaseBtn.menuBtn.OnClickedMenuButton += PurchaseBtnClicked;
		}
	}
	
	void OnDisable()
	{
		foreach(PurchaseBtn purchaseBtn in purchaseBtns)
		{
			purchaseBtn.menuBtn.OnClickedMenuButton -= PurchaseBtnClicked;
		}
	}
	
	/// <summary>
	/// Lists the store-enabled Bank items, one per row, and makes this the bank IAPManager reports
	/// to.
	/// </summary>
	public void Init()
	{
		instance = this;
		
		List<InventoryItem> bankItems = new List<InventoryItem>();
		InventoryGroup bankGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Bank);
		if(bankGroup != null)
		{
			foreach(InventoryItem item in bankGroup.Items)
			{
				if(item.IsStoreEnabled)
				{
					bankItems.Add(item);
				}
			}
		}
		
		rowItems = new InventoryItem[purchaseBtns.Length];
		for(int i = 0; i < purchaseBtns.Length; i++)
		{
			PurchaseBtn purchaseBtn = purchaseBtns[i];
			if(i < bankItems.Count)
			{
				InventoryItem item = bankItems[i];
				rowItems[i] = item;
				
				// Activated before Init so the row's Awake has fetched its localized text.
				purchaseBtn.gameObject.SetActive(true);
				purchaseBtn.type = item.Type;
				purchaseBtn.Init((float)item.Price, CurrencyTypes.Real, item.StoreQuantity, GetCurrencyType(item.Type.ToString()), item.Type.ToString());
			}
			else
			{
				rowItems[i] = null;
				purchaseBtn.gameObject.SetActive(false);
			}
		}
		
		UpdateBondDisplay();
	}
	
	/// <summary>
	/// Shows the app store's prices, or the offline text with the buttons turned off while
	/// IAPManager has no product list.
	/// </summary>
	public void UpdateBondDisplay()
	{
		if(rowItems != null)
		{
			bool haveProductList = IAPManager.Instance.HaveProductList;
			for(int i = 0; i < rowItems.Length; i++)
			{
				if(rowItems[i] == null)
				{
					continue;
				}
				
				if(haveProductList)
				{
					purchaseBtns[i].UpdatePrice((float)rowItems[i].Price, rowItems[i].PriceStr);
				}
				else
				{
					purchaseBtns[i].UpdateDisplayPrice(LocalizationManager.GetText("Bank-OfflineButtonText").ToUpper());
				}
				purchaseBtns[i].menuBtn.enabled = haveProductList;
			}
		}
	}
	
	/// <summary>
	/// Called by IAPManager after a store purchase went through. purchaseType is the product id without
	/// IAP_PREFIX: "donation", or a Bank item type name whose pack is credited in the currency its
	/// name says (nuts: soft, bonds: hard).
	/// </summary>
	public void OnPurchase(string purchaseType)
	{
		if(purchaseType.Equals("donation"))
		{
			SaveData.SetHasDonated();
			SaveData.ForceSaveToDisk();
			
			if(PrimaryMenu.Instance != null)
			{
				PrimaryMenu.Instance.DonationCompleted();
			}
			if(AdManager.Instance)
			{
				AdManager.Instance.DisableAds();
			}
			return;
		}
		
		InventoryItem item = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Bank).GetItemByType(InventoryItem.GetTypeFromString(purchaseType));
		if(item == null)
		{
			Debug.LogError("BankView: no Bank item for purchase " + purchaseType);
			return;
		}
		
		CurrencyTypes currencyType = GetCurrencyType(purchaseType);
		if(currencyType == CurrencyTypes.Soft)
		{
			PlayerStats.Instance.IncTotalNuts(item.StoreQuantity, true);
		}
		else if(currencyType == CurrencyTypes.Hard)
		{
			PlayerStats.Instance.IncTotalHardCurrency(item.StoreQuantity, true);
		}
		else
		{
			Debug.LogError("BankView: purchase " + purchaseType + " names no currency");
			return;
		}
		
		UpdateBondDisplay();
		
		if(OnCurrencyPurchase != null)
		{
			OnCurrencyPurchase();
		}
	}
	
	/// <summary>
	/// Run by IAPManager when a store purchase fails; the dialog shows on the next frame.
	/// </summary>
	public IEnumerator PurchaseFailedPopup()
	{
		yield return null;
		
		DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("Bank-PurchaseFailedTitle").ToUpper(),
			LocalizationManager.GetText("Bank-PurchaseFailedDescription").ToUpper(),
			LocalizationManager.GetText("General-OkBtn").ToUpper());
	}
	
	void PurchaseBtnClicked(MenuButton menuBtn)
	{
		foreach(PurchaseBtn purchaseBtn in purchaseBtns)
		{
			if(purchaseBtn.menuBtn == menuBtn)
			{
				if(GetCurrencyType(purchaseBtn.PurchaseType) == CurrencyTypes.Soft)
				{
					BuyNutsWithBonds(purchaseBtn.PurchaseType);
				}
				else
				{
					IAPManager.Instance.BuyItem(purchaseBtn.PurchaseType);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Nut packs are bought with bonds, not through the app store: the pack's price is taken in bonds and its
	/// nuts credited; with too few bonds nothing changes and the purchase-failed dialog shows.
	/// </summary>
	void BuyNutsWithBonds(string nutsType)
	{
		InventoryItem item = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Bank).GetItemByType(InventoryItem.GetTypeFromString(nutsType));
		if(PlayerStats.Instance.TotalHardCurrency >= item.Price)
		{
			PlayerStats.Instance.IncTotalHardCurrency(-(int)item.Price, false);
			OnPurchase(nutsType);
		}
		else
		{
			StartCoroutine(PurchaseFailedPopup());
		}
	}
	
	/// <summary>
	/// Bank packs are named after what they give: "nutspurchaseN" soft currency, "bondspurchaseN"
	/// hard currency.
	/// </summary>
	CurrencyTypes GetCurrencyType(string bankItemName)
	{
		if(bankItemName.StartsWith("nuts", StringComparison.OrdinalIgnoreCase))
		{
			return CurrencyTypes.Soft;
		}
		if(bankItemName.StartsWith("bonds", StringComparison.OrdinalIgnoreCase))
		{
			return CurrencyTypes.Hard;
		}
		return CurrencyTypes.Unset;
	}
}
