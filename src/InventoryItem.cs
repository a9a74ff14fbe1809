/*
 * Models one store item. The constructor sets its fixed store settings, per-user quantity and
 * activation are loaded from and written back through SaveData, and localized text and prices are
 * set later through the Update methods. Earn, Activate, Deactivate, Consume and Clear change user
 * state and end in Save, which persists it and then raises InventoryItemChanged. Purchase checks
 * rank and balance against PlayerStats, takes the currency, then earns and activates. Gear items
 * also keep a purchase time, so CheckIfExpired can clear them once the rental span has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryItem {
	private InventoryGroupTypes groupType = InventoryGroupTypes.Unset;
	private InventoryItemTypes type = InventoryItemTypes.Unset;
	private string title = string.Empty;
	private string titleLocked = string.Empty;
	private string description = string.Empty;
	private string descriptionLocked = string.Empty;
	private string assetPath = string.Empty;
	private string batchID = string.Empty;
	private int storeQuantity = 0;
	private double price = 0;
	private string priceStr = string.Empty;
	private bool currencyIsSoft = false;
	private bool canConsume = false;
	private bool storeCanActivate = false;
	private bool userActivated = false;
	private int userQuantity = 0;
	private int unlockRank = 0;
	private InventoryItem itemRequirement = null;
	private string itemRequirementStr = string.Empty;
	private bool isStoreEnabled = true;
	private DateTime timeOfLastPurchase = DateTime.MinValue;
	/// <summary>
	/// Rental length read by GetTimeRemainingBeforeExpiring; it is fixed at 24 hours and has no
	/// setter.
	/// </summary>
	private TimeSpan rentedTimeSpan = new TimeSpan(24,0,0);
	
	//local members
	private bool loadedFromDisk = false;
	
	public InventoryItem(InventoryGroupTypes groupType, InventoryItemTypes type, bool canActivate, bool canConsume, bool currencyIsSoft, double price, int quantity, int unlockRank, string batchID, string itemRequirementStr, bool isStoreEnabled) {
		this.groupType = groupType;
		this.type = type;
		this.storeCanActivate = canActivate;
		this.canConsume = canConsume;
		this.currencyIsSoft = currencyIsSoft;
		this.price = price;
		// Display price until UpdateDisplayPrice is called: the price truncated to int, so 4.99
		// shows as "4".
		this.priceStr = string.Empty + (int)price;
		this.storeQuantity = quantity;
		// Resource path built from the enum names, in the form StoreItems/<group name>/<type
		// name>.
		this.assetPath = "StoreItems/" + groupType.ToString() + "/" + type.ToString();
		this.unlockRank = unlockRank;
		this.batchID = batchID;
		this.itemRequirementStr = itemRequirementStr;
		this.isStoreEnabled = isStoreEnabled;
		// Free items are granted and activated at construction. Earn always saves, so SaveData is
		// written for this item before Load has read anything.
		if(price == 0) {
			Earn(storeQuantity);
			Activate();
		}
	}
	
	public event Action InventoryItemChanged;
	
	public TimeSpan RentedTimeSpan {
		get {return rentedTimeSpan;}
	}
	
	public InventoryItemTypes Type{
		get{return type;}
	}

	public InventoryGroupTypes GroupType {
		get{return groupType;}
	}
	
	public bool Activated{
		// Active only when the store allows activation, the user switched it on and at least one
		// unit is owned. A quantity of zero reads as inactive even if userActivated is still set.
		get{return storeCanActivate && userActivated && userQuantity > 0;}
	}
	
	public int Quantity{
		get {return userQuantity;}
	}
	
	public int StoreQuantity{
		get {return storeQuantity;}
	}

	/// <summary>
	/// Case-insensitive enum parse. An unknown or null name is logged and yields Unset instead of
	/// throwing.
	/// </summary>
	public static InventoryItemTypes GetTypeFromString(string typeString) {
		InventoryItemTypes t = InventoryItemTypes.Unset;
		try {
				t = (InventoryItemTypes)
				Enum.Parse(typeof(InventoryItemTypes), typeString, true);
		}
		catch {
			UnityEngine.Debug.LogError("InventoryType: ERROR: Type does not exist: " + typeString);
		}
		
		return t;
	}
	
	public string AssetPath{
		get{return assetPath;}
	}
	
	public string Title{
		get{return title;}
	}
	
	public string TitleLocked{
		get{return titleLocked;}
	}
	
	public string Description{
		get{return description;}
	}
	
	public string DescriptionLocked{
		get{return descriptionLocked;}
	}
	
	public bool CurrencyIsSoft{
		get {return currencyIsSoft;}
	}
	
	public bool CanConsume{
		get {return canConsume;}
	}
	
	public double Price{
		get{return price;}
	}
	
	public string PriceStr{
		get{return priceStr;}
	}
	
	public int UnlockRank{
		get{return unlockRank;}
	}
	
	public string BatchID{
		get{return batchID;}
	}
	
	public string ItemRequirementStr{
		get{return itemRequirementStr;}
	}
	
	public InventoryItem ItemRequirement{
		get{return itemRequirement;}
	}
	
	public bool IsStoreEnabled {
		get {return isStoreEnabled;}
	}
	
	public DateTime TimeOfLastPurchase {
		get {return timeOfLastPurchase;}
	}
	
	/// <summary>
	/// Replaces the numeric Price used by the currency checks together with the shown text.
	/// UpdateDisplayPrice alone leaves Price untouched.
	/// </summary>
	public void UpdatePrice(double newPrice, string newFormattedPrice) {
		price = newPrice;
		UpdateDisplayPrice(newFormattedPrice);
	}
	
	public void UpdateDisplayPrice(string newFormattedPrice) {
		priceStr = newFormattedPrice;
	}
	
	public void UpdateLanguageSpecifics(string title, string titleLocked, string description, string descriptionLocked) {
		this.title = title;
		this.titleLocked = titleLocked;
		this.description = description;
		this.descriptionLocked = descriptionLocked;
	}
	
	public void UpdateTimeOfLastPurchase(DateTime lastPurchaseTime) {
		timeOfLastPurchase = lastPurchaseTime; 
	}
	
	public void SetInventoryItemRequirement(InventoryItem item) {
		itemRequirement = item;
	}
	
	/// <summary>
	/// Reads user state from SaveData once; a second call only logs. The purchase time is read only
	/// for owned Gear items, so other items keep DateTime.MinValue.
	/// </summary>
	public void Load() {
		if(loadedFromDisk == false){
			userActivated = SaveData.GetInventoryActivated(this);
			userQuantity = SaveData.GetInventoryQuantity(this);
			if(groupType == InventoryGroupTypes.Gear && userQuantity > 0){
				timeOfLastPurchase = SaveData.GetInventoryTimeOfLastPurchase(this);
			}
			loadedFromDisk = true;
		}else{
			UnityEngine.Debug.LogError("InventoryItem: Already loaded.");
		}
	}
	
	public void Save() {
		SaveData.SetInventoryActivated(this);
		SaveData.SetInventoryQuantity(this);
		// MinValue marks that there is no purchase time, so it is not written. The change event
		// fires after all the writes.
		if(timeOfLastPurchase != DateTime.MinValue) {
			SaveData.SetInventoryTimeOfLastPurchase(this);
		}
		
		if(this.InventoryItemChanged != null){
			InventoryItemChanged();
		}
	}
	
	public void Clear() {
		userActivated = false;
		userQuantity = 0;
		// Save runs even when the state was already empty, so listeners are still notified.
		Save();
	}
	
	public void Earn(int amount) {
		userQuantity+=amount;
		// For Gear, earning restarts the rental window from the current local time.
		if(groupType == InventoryGroupTypes.Gear){
			timeOfLastPurchase = DateTime.Now;
		}
		Save();
	}
	
	public bool IsRankUnlocked() {
		return PlayerStats.Instance.PlayerRank >= this.UnlockRank;
	}
	
	public bool IsItemRequirementUnlocked(){
		// No requirement counts as unlocked; otherwise the required item must currently be
		// Activated.
		return itemRequirement == null || itemRequirement.Activated;
	}
	
	/// <summary>
	/// Compares the integer balance of the matching currency kind with the double Price, without
	/// charging anything.
	/// </summary>
	public bool DoesHaveEnoughCurrency() {
		bool hasEnough = false;
		if(CurrencyIsSoft) {
			if(PlayerStats.Instance.TotalNuts >= Price) {
				hasEnough = true;
			}
		}else{
			if(PlayerStats.Instance.TotalHardCurrency >= Price) {
				hasEnough = true;
			}
		}
		return hasEnough;
	}
	
	/// <summary>
	/// Charges the currency, grants storeQuantity and activates only when rank and balance allow.
	/// Price is cast to int before deducting. Analytics are sent only for non-zero prices; failures
	/// are always reported.
	/// </summary>
	public bool Purchase() {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		
		eventParams.Add("Item name", title);
		eventParams.Add("Quantity", "1");
		string purchaseMoneyTypeName = " Unknown Currency";
		
		bool wasPurchased = false;
		// Below the unlock rank nothing is charged, and the failure event goes out without a
		// currency entry.
		if(PlayerStats.Instance.PlayerRank >= this.UnlockRank) {
			if(this.CurrencyIsSoft) {
				if(PlayerStats.Instance.TotalNuts >= this.Price) {
					PlayerStats.Instance.IncTotalNuts((int)-this.Price,true);
					// Grants storeQuantity units. Earn and Activate each save before the forced
					// disk write below.
					this.Earn(storeQuantity);
					this.Activate();
					//Localytics Events
					wasPurchased = true;
					eventParams.Add("Currency type", "Soft");
					purchaseMoneyTypeName = " Nuts";
				}else{
					eventParams.Add("Insufficient currency", "Soft");
				}
			}else{
				if(PlayerStats.Instance.TotalHardCurrency >= this.Price) {
					PlayerStats.Instance.IncTotalHardCurrency((int)-this.Price,true);
					this.Earn(storeQuantity);
					this.Activate();
					//Localytics Events
					wasPurchased = true;
					eventParams.Add("CurrencyType", "Hard");
				    purchaseMoneyTypeName = " Bonds";
				}else{
					eventParams.Add("Insufficient currency", "Hard");
				}
			}
		}
		
		if(wasPurchased){
			// Forces SaveData to disk once the currency and item changes are all made.
			SaveData.ForceSaveToDisk();
			if(Price > 0) {
				eventParams.Add("Item price", Price.ToString() + purchaseMoneyTypeName);
				LocalyticsManager.PurchasedItemEvent(eventParams);
			}
		}else{
			LocalyticsManager.FailedToPurchaseItemEvent(eventParams);
		}
		
		return wasPurchased;
	}
	
	/// <summary>
	/// Fails only when the item is not Activated. A non-consumable item reports success with no
	/// change. A consumable one loses a unit and is saved; for example, quantity 1 becomes 0, which
	/// also clears userActivated.
	/// </summary>
	public bool Consume() {
		bool wasConsumeSuccessful = false;
		if(!Activated){
			wasConsumeSuccessful = false;
		}else{
			if(this.canConsume){
				userQuantity = Mathf.Max(0,userQuantity-1);
				userActivated = userActivated && userQuantity > 0;
				this.Save();
			}
			wasConsumeSuccessful = true;
		}
		
		return wasConsumeSuccessful;
	}
	
	public void Activate() {
		// Saves only on an actual change from inactive to active. Items whose store setting
		// forbids activation are left as they are.
		if(storeCanActivate && !this.userActivated){
			userActivated = true;
			this.Save();
		}
	}
	
	/// <summary>
	/// Unlike Activate, this saves whenever activation is allowed, even if the item was already
	/// inactive.
	/// </summary>
	public void Deactivate() {
		if(storeCanActivate) {
			userActivated = false;
			this.Save();
		}
	}
	
	/// <summary>
	/// Without a batch ID the version is 1. Otherwise the type name is parsed from just past the
	/// batch ID and one more character. For example, a 4-character batch ID parses the name from
	/// index 5 on, and int.Parse throws unless that rest is all digits.
	/// </summary>
	public int GetVersionNumber() {
		if(BatchID == string.Empty) { return 1; }
		return int.Parse(Type.ToString().Substring(batchID.Length+1));
	}
	
	/// <summary>
	/// Only items with a recorded purchase time and a positive quantity are checked. For example,
	/// an item bought 25 hours ago has 24h minus 25h = -1h remaining. Its time is reset to MinValue
	/// before Clear, so Clear saves without a purchase time.
	/// </summary>
	public void CheckIfExpired() {
		if(timeOfLastPurchase != DateTime.MinValue){
			if(userQuantity > 0) {
				if(GetTimeRemainingBeforeExpiring() < TimeSpan.Zero) {
					timeOfLastPurchase = DateTime.MinValue;
					this.Clear();
				}
			}
		}
	}
	
	public TimeSpan GetTimeRemainingBeforeExpiring() {
		// Positive while the rental lasts. With the time still at MinValue the result is hugely
		// negative, and CheckIfExpired tests for MinValue before calling this.
		return rentedTimeSpan - (DateTime.Now - this.TimeOfLastPurchase);
	}
	
	public override string ToString () {
		// Calls GetVersionNumber, so it has the same parsing requirement on the type name.
		return "GroupType: " + groupType + ", invType:" + type + ", title:" + title + ", titleLocked:" + titleLocked + ", description:" + description + ", descriptionLocked:" + descriptionLocked + ", assetPath:" + AssetPath + ", isStoreEnabled:" + isStoreEnabled + ", storeQuantity:" + storeQuantity + ", storePrice:" + price + ", storePriceInCash:" + currencyIsSoft +", canConsume:" + canConsume + ", storeCanActivate:" + storeCanActivate + ", userActivated:" + userActivated + ", userQuanity:" + userQuantity + ", loadedFromDisk:" + loadedFromDisk + ", VersionNumber:" + GetVersionNumber();
	}
}
