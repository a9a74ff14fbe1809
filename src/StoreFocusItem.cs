/*
 * Shows the detail panel for the store item that is currently selected: title, description, price,
 * quantity and bundle size, lock messages, rental time, buy and activate controls, and a spinning
 * 3D preview of the item's asset. UpdateInventoryItem stores the item and the list entry it came
 * from, then UpdateInfo rebuilds every visible element from the item's state. UpdateInfo can also
 * be called alone with includingAsset false to refresh the text without reloading the model.
 * Button handlers are hooked only while the component is enabled. Buying is handed to subscribers
 * of OnBuyItemSelected. Activation changes the item directly, deactivates the other active items
 * in the Gear group and notifies through OnItemToggleActivated.
 */
using UnityEngine;
using System;

public class StoreFocusItem : MonoBehaviour
{
    public tk2dTextMesh titleTextMesh;
    public tk2dTextMesh valueTextMesh;
    public tk2dTextMesh descriptionTextMesh;
    public MenuButton buyBtn;
    public tk2dTextMesh buyBtnTextMesh;
    public tk2dTextMesh buyBtnTextMesh2;
    public GameObject purchasedMessage;
    public Transform itemContainer;
    public tk2dTextMesh lockedMessage;
    public GameObject hardCurrencyIcon;
    public GameObject softCurrencyIcon;
    public MenuButton equipBtn;
    public MenuButton unequipBtn;
    public GameObject activatedMessage;
    public MenuButton activateBtn;
    public ActiveGearTimeRemaining rentalTimePeriod;
    public tk2dTextMesh replacesMessage;
    public tk2dTextMesh bundleSizePrefixTextMesh;
    public tk2dTextMesh bundleSizePrefixShadowTextMesh;
    public tk2dTextMesh bundleSizeQuantityTextMesh;
    public tk2dTextMesh bundleSizeQuantityShadowTextMesh;
    public GameObject quantityElement;
    public tk2dTextMesh quantityPrefixTextMesh;
    public tk2dTextMesh quantityDataTextMesh;
    public tk2dTextMesh quantityDataShadowTextMesh;
    public tk2dTextMesh valueShadowTextMesh;
    public GameObject bundleNotice;

    /// <summary>
    /// The list entry that opened this item; after equip or unequip it is redrawn only if it still
    /// shows currInvItem.
    /// </summary>
    StoreListItemController selectedListItem;
    public event Action<InventoryItem> OnBuyItemSelected;
    public event Action<InventoryItem> OnItemToggleActivated;
    InventoryItem currInvItem;
    /// <summary>
    /// The localised button and rental strings are loaded once in Awake and upper-cased.
    /// </summary>
    string buyTextString = string.Empty;
    string rentTextString = string.Empty;
    string willLastForTimePeriodString = string.Empty;

    void Awake()
    {
        buyTextString = LocalizationManager.GetText("General-BuyBtn").ToUpper();
        rentTextString = LocalizationManager.GetText("General-Rent").ToUpper();
        // The time-period template holds [0] and [1] placeholders, which UpdateInfo fills with
        // hours and minutes.
        willLastForTimePeriodString = LocalizationManager.GetText("General-WillLastForTimePeriod").ToUpper();
        rentalTimePeriod.SetLeadingText(LocalizationManager.GetText("General-TimeRemaining").ToUpper() + ": ");
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable, so a disabled panel ignores clicks and
    /// repeated enable cycles don't stack subscriptions.
    /// </summary>
    void OnEnable()
    {
        buyBtn.OnClicked += BuyButtonClicked;
        equipBtn.OnClicked += EquipItem;
        unequipBtn.OnClicked += UnequipItem;
        activateBtn.OnClicked += ActivateItem;
    }
    
    void OnDisable()
    {
        buyBtn.OnClicked -= BuyButtonClicked;
        equipBtn.OnClicked -= EquipItem;
        unequipBtn.OnClicked -= UnequipItem;
        activateBtn.OnClicked -= ActivateItem;
    }
    
    /// <summary>
    /// Degrees per second of preview rotation about the y axis.
    /// </summary>
    float itemSpinSpeed = 80f;

    void Update()
    {
        // Powerups are not spun. Other items turn at itemSpinSpeed degrees per second, e.g. 80 ×
        // 0.5 s = 40 degrees in half a second. Only y is kept, so x and z are set to 0 each frame.
        if (currInvItem != null && currInvItem.GroupType != InventoryGroupTypes.Powerups)
        {
            itemContainer.eulerAngles = new Vector3(0, itemContainer.eulerAngles.y - Time.deltaTime * itemSpinSpeed, 0);
        }
    }
    
    public void UpdateInventoryItem(InventoryItem invItem, StoreListItemController listItemController)
    {
        currInvItem = invItem;
        selectedListItem = listItemController;
        UpdateInfo(true);
    }

    /// <summary>
    /// Does nothing when no item is set. With includingAsset true, the preview model in
    /// itemContainer is replaced as well.
    /// </summary>
    public void UpdateInfo(bool includingAsset)
    {
        // show description
        if (currInvItem != null)
        {
            string itemTitle = currInvItem.Title;
            titleTextMesh.text = itemTitle.ToUpper();
            titleTextMesh.Commit();

            
            // default - quantity min
            if (currInvItem.GroupType != InventoryGroupTypes.PowerWeapons || !currInvItem.CanConsume)
            {
                bundleNotice.SetActive(false);
                quantityElement.SetActive(false);
            }
            else
            {
                // bundle notice
                if (currInvItem.StoreQuantity > 1)
                {
                    bundleNotice.SetActive(true);
                    bundleSizePrefixTextMesh.text = LocalizationManager.GetText("General-BundleSizePrefix").ToUpper();
                    bundleSizePrefixTextMesh.Commit();
                    bundleSizePrefixShadowTextMesh.text = bundleSizePrefixTextMesh.text;
                    bundleSizePrefixShadowTextMesh.Commit();
                    bundleSizeQuantityTextMesh.text = string.Empty + currInvItem.StoreQuantity;
                    bundleSizeQuantityTextMesh.Commit();
                    bundleSizeQuantityShadowTextMesh.text = bundleSizeQuantityTextMesh.text;
                    bundleSizeQuantityShadowTextMesh.Commit();
                }
                else
                {
                    bundleNotice.SetActive(false);
                }

                // quantity
                quantityElement.SetActive(true);
                quantityElement.transform.localScale = new Vector3(1f, 1f, 1f);
                quantityDataTextMesh.text = string.Empty + currInvItem.Quantity;
                quantityDataTextMesh.Commit();
                quantityPrefixTextMesh.text = LocalizationManager.GetText("General-CurrentlyOwnedPrefix").ToUpper();
                quantityPrefixTextMesh.Commit();
                // Places the "owned" prefix left of the number at the number's x minus its
                // rendered width minus 0.01; e.g. x 1.0 with width 0.2 puts the prefix at 0.79.
                float quantityDataX = quantityDataTextMesh.transform.localPosition.x;
                Vector2 dims = quantityDataTextMesh.GetMeshDimensionsForString(quantityDataTextMesh.text);
                quantityPrefixTextMesh.transform.SetLocalPositionX(quantityDataX - dims.x - 0.01f);
            }

            // check gear rental time
            if (currInvItem.GroupType == InventoryGroupTypes.Gear)
            {
                // The rental length shows total hours (days × 24 plus hours) and the leftover
                // minutes. A span of 1 day 3 hours 15 minutes fills [0] with 27 and [1] with 15.
                descriptionTextMesh.text = currInvItem.Description.ToUpper() + "\n" + willLastForTimePeriodString.Replace("[0]", string.Empty + (currInvItem.RentedTimeSpan.Hours + (currInvItem.RentedTimeSpan.Days * 24)))
                    .Replace("[1]", string.Empty + currInvItem.RentedTimeSpan.Minutes);
            }
            else
            {
                string itemDesc = currInvItem.Description.ToUpper();
                descriptionTextMesh.text = itemDesc;
            }
            descriptionTextMesh.Commit();

            // item value
            if (currInvItem.Quantity <= 0 || currInvItem.CanConsume)
            {
                valueTextMesh.text = currInvItem.PriceStr;
                valueTextMesh.Commit();
                valueTextMesh.gameObject.SetActive(true);
                softCurrencyIcon.SetActive(currInvItem.CurrencyIsSoft);
                hardCurrencyIcon.SetActive(!currInvItem.CurrencyIsSoft);
            }
            else
            {
                valueTextMesh.gameObject.SetActive(false);
                softCurrencyIcon.SetActive(false);
                hardCurrencyIcon.SetActive(false);               
            }

            // reset
            activateBtn.gameObject.SetActive(false);
            activatedMessage.SetActive(false);
            replacesMessage.gameObject.SetActive(false);

            // check item's requirements / lock status
            if (!currInvItem.IsItemRequirementUnlocked() && currInvItem.Quantity <= 0)
            {
                lockedMessage.gameObject.SetActive(true);
                lockedMessage.text = LocalizationManager.GetText("General-Requires").ToUpper() + ":\n" + currInvItem.ItemRequirement.Title.ToUpper();
                lockedMessage.Commit();
                buyBtn.gameObject.SetActive(false);
                purchasedMessage.SetActive(false);
            }
            else if (!currInvItem.IsRankUnlocked())
            {
                lockedMessage.text = LocalizationManager.GetText("General-Requires").ToUpper() + ":\n" + LocalizationManager.GetText("General-Rank").ToUpper() + " " + currInvItem.UnlockRank;
                lockedMessage.Commit();
                lockedMessage.gameObject.SetActive(true);
                buyBtn.gameObject.SetActive(false);
                purchasedMessage.SetActive(false);
            }
            else if (currInvItem.Quantity >= 1 && !currInvItem.CanConsume)
            {
                // Owned gear shows activation controls instead of the purchased message: a label
                // if it is already active, otherwise the activate button.
                if (currInvItem.GroupType == InventoryGroupTypes.Gear)
                {
                    purchasedMessage.SetActive(false);
                    if (currInvItem.Activated)
                    {
                        activatedMessage.SetActive(true);
                    }
                    else
                    {
                        activateBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    purchasedMessage.SetActive(true);
                }

                buyBtn.gameObject.SetActive(false);
                lockedMessage.gameObject.SetActive(false);
            }
            else
            {
                buyBtn.gameObject.SetActive(true);
                purchasedMessage.SetActive(false);
                lockedMessage.gameObject.SetActive(false);
            }

            // check equiptable items
            if (currInvItem.CanConsume && currInvItem.Quantity > 0)
            {
                HideEquipButtons();
            }
            else
            {
                equipBtn.gameObject.SetActive(false);
                unequipBtn.gameObject.SetActive(false);
            }

            // buy button text
            if (currInvItem.GroupType == InventoryGroupTypes.Gear)
            {
                buyBtnTextMesh.text = rentTextString;
            }
            else
            {
                buyBtnTextMesh.text = buyTextString;
            }
            buyBtnTextMesh2.text = buyBtnTextMesh.text;
            buyBtnTextMesh.Commit();
            buyBtnTextMesh2.Commit();

            // check if need to show time remaining on item
            if (currInvItem.GroupType == InventoryGroupTypes.Gear && currInvItem.Quantity > 0)
            {
                rentalTimePeriod.SetActiveGear(currInvItem);
            }
            else
            {
                rentalTimePeriod.SetActiveGear(null);
            }

            // item asset
            if (includingAsset)
            {
                // Old preview children are destroyed before loading. A missing asset logs an error
                // and falls back to a placeholder resource.
                foreach (Transform child in itemContainer)
                {
                    Destroy(child.gameObject);
                }
                GameObject assetObject = (GameObject)Resources.Load(currInvItem.AssetPath);
                if (assetObject == null)
                {
                    Debug.LogError("Item Asset Not Found at path:" + currInvItem.AssetPath);
                    assetObject = (GameObject)Resources.Load("StoreItems/PlaceholderStoreItem");
                }
                if (assetObject != null)
                {
                    // The prefab's own local position, rotation and scale are reapplied after
                    // parenting so the preview keeps its authored pose in the container, and the
                    // container's spin is reset.
                    Vector3 newLocalPosition = assetObject.transform.localPosition;
                    Quaternion newLocalRotation = assetObject.transform.localRotation;
                    Vector3 newLocalScale = assetObject.transform.localScale;
                    GameObject newObj = (GameObject)GameObject.Instantiate(assetObject);
                    newObj.transform.parent = itemContainer;
                    newObj.transform.localPosition = newLocalPosition;
                    newObj.transform.localRotation = newLocalRotation;
                    newObj.transform.localScale = newLocalScale;
                    itemContainer.rotation = Quaternion.identity;
                }
            }
        }
    }


    /// <summary>
    /// Purchase handling is left to OnBuyItemSelected subscribers; with none, the click does
    /// nothing.
    /// </summary>
    void BuyButtonClicked()
    {
        if (OnBuyItemSelected != null)
        {
            OnBuyItemSelected(currInvItem);
        }
    }

    /// <summary>
    /// Equip and unequip change the item's activation, hide both equip buttons and redraw the list
    /// entry if it still shows this item.
    /// </summary>
    void EquipItem()
    {
        currInvItem.Activate();
        HideEquipButtons();
        RefreshSelectedListItem();
    }
    
    void UnequipItem()
    {
        currInvItem.Deactivate();
        HideEquipButtons();
        RefreshSelectedListItem();
    }
    
    /// <summary>
    /// Unlike EquipItem, activating Gear also deactivates the group's other active items, then
    /// notifies OnItemToggleActivated subscribers.
    /// </summary>
    void ActivateItem()
    {
        currInvItem.Activate();
        activateBtn.gameObject.SetActive(false);
        activatedMessage.SetActive(true);
        if (currInvItem.GroupType == InventoryGroupTypes.Gear)
        {
            DisableAllOthers(currInvItem);
        }
        if(OnItemToggleActivated != null)
        {
            OnItemToggleActivated(currInvItem);
        }
    }

    // only one item of the group stays activated
    void DisableAllOthers(InventoryItem selectedInvItem)
    {
        // Looks up the item's group in the global inventory and deactivates every activated member
        // except the selected one, compared by reference.
        InventoryGroup invGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(selectedInvItem.GroupType);
        foreach (InventoryItem item in invGroup.Items)
        {
            if (item.Activated && item != selectedInvItem)
            {
                item.Deactivate();
            }
        }
    }
    
    void HideEquipButtons()
    {
        equipBtn.gameObject.SetActive(false);
        unequipBtn.gameObject.SetActive(false);
    }

    void RefreshSelectedListItem()
    {
        if (selectedListItem != null && selectedListItem.InventoryItem == currInvItem)
        {
            selectedListItem.PopulateData(currInvItem);
        }
    }
}
