/*
 * Fills one row of the store list from an InventoryItem. The price is coloured by affordability
 * and the rank requirement by whether it is met. The row also shows purchased, rented, disabled
 * and activated labels, the owned quantity for consumables, and a preview model of the item's
 * asset. PopulateData stores the item and runs Setup, which rebuilds every element. The row's
 * button is enabled only when the item is store-enabled, and a selected row is shown by scaling
 * its button by 1.125. The detail panel calls PopulateData again after equip or unequip, reading
 * the item through the InventoryItem property.
 */
using UnityEngine;

public class StoreListItemController : ListItemController
{
    InventoryItem invItem;
    public tk2dTextMesh rankTextMesh;
    public tk2dTextMesh valueTextMesh;
    public Transform itemContainer;
    public GameObject purchasedMessage;
    public GameObject rentedMessage;
    public GameObject disabledMessage;
    public GameObject activatedMessage;
    public tk2dTextMesh quanityTextMesh;
    public tk2dTextMesh quantityShadowTextMesh;
    public tk2dTextMesh quantityPrefixTextMesh;
    public GameObject xMover;
    public GameObject isEquippedMessage;
    public GameObject nutGraphic;
    public GameObject hardCurrencyGraphic;
    
    /// <summary>
    /// Dark red (103/255, 0, 0) marks an unaffordable price or an unmet rank; black marks the
    /// opposite.
    /// </summary>
    Color redColor = new Color(103f / 255f, 0, 0);
    string langSpecificRank;

    void Awake()
    {
        langSpecificRank = LocalizationManager.GetText("General-Rank").ToUpper();
    }

    public InventoryItem InventoryItem
    {
        get { return invItem; }
    }

    /// <summary>
    /// Data that isn't an InventoryItem leaves invItem null and Setup is skipped.
    /// </summary>
    public override void PopulateData( object dataObj )
	{
		base.PopulateData( dataObj ); 
        invItem = dataObj as InventoryItem;
        if (invItem != null)
        {
            Setup();
        }
	}

    void Setup()
	{
        // show price
        if ((invItem.Price > 0) && (invItem.CanConsume || invItem.Quantity <= 0))
        {
            valueTextMesh.gameObject.SetActive(true);
            if (invItem.DoesHaveEnoughCurrency())
            {
                valueTextMesh.color = Color.black;
            }
            else
            {
                valueTextMesh.color = redColor;
            }
            valueTextMesh.text = invItem.PriceStr;
            valueTextMesh.Commit();
            nutGraphic.SetActive(invItem.CurrencyIsSoft);
            hardCurrencyGraphic.SetActive(!invItem.CurrencyIsSoft);
        }
        else
        {
            valueTextMesh.gameObject.SetActive(false);
            nutGraphic.SetActive(false);
            hardCurrencyGraphic.SetActive(false);
        }

        // check if lock
        disabledMessage.SetActive(!invItem.IsStoreEnabled);

        // show activated
        if (invItem.GroupType == InventoryGroupTypes.Gear && invItem.Activated)
        {
            activatedMessage.SetActive(true);
        }
        else
        {
            activatedMessage.SetActive(false);
        }

         // check if has rank
        if (invItem.UnlockRank > 0 && (invItem.CanConsume || invItem.Quantity <= 0))
        {
            rankTextMesh.gameObject.SetActive(true);
            rankTextMesh.text = langSpecificRank + " " + invItem.UnlockRank;
            if (invItem.IsRankUnlocked())
            {
                rankTextMesh.color = Color.black;
            }
            else
            {
                rankTextMesh.color = redColor;
            }
            rankTextMesh.Commit();
        }
        else
        {
            rankTextMesh.gameObject.SetActive(false);
        }

        // check if purchased
		if(invItem.Quantity >= 1 && !invItem.CanConsume)
        {
            if (invItem.GroupType == InventoryGroupTypes.Gear)
            {
                purchasedMessage.SetActive(false);
                rentedMessage.SetActive(true);
            }
            else
            {
                purchasedMessage.SetActive(true);
                rentedMessage.SetActive(false);
            }
		}
		else
		{
            purchasedMessage.SetActive(false);
            rentedMessage.SetActive(false);
		}

        // check if can consume
        quantityPrefixTextMesh.gameObject.SetActive(false);
        if(invItem.CanConsume)
        {
            quanityTextMesh.gameObject.SetActive(true);
            quanityTextMesh.text = string.Empty + invItem.Quantity;
            quanityTextMesh.Commit();

            quantityPrefixTextMesh.gameObject.SetActive(true);
            float quantityX = quanityTextMesh.transform.localPosition.x;
            Vector2 dims = quanityTextMesh.GetMeshDimensionsForString(quanityTextMesh.text);
            quantityPrefixTextMesh.transform.SetLocalPositionX(quantityX - dims.x - 0.01f);

            // is equipped message does not appear in any store items for now
            isEquippedMessage.SetActive(false);
        }
        else
        {
            quanityTextMesh.gameObject.SetActive(false);
            isEquippedMessage.SetActive(false);
        }

        // add item visual
        foreach (Transform child in itemContainer)
        {
            Destroy(child.gameObject);
        }
        GameObject assetObject = (GameObject)Resources.Load(invItem.AssetPath);
        if (assetObject == null)
        {
            Debug.LogWarning("Item Asset Not Found at path:" + invItem.AssetPath);
            assetObject = (GameObject)Resources.Load("StoreItems/PlaceholderStoreItem");
        }
        if (assetObject != null)
        {
            Vector3 newLocalPosition = assetObject.transform.localPosition;
            Vector3 newLocalScale = assetObject.transform.localScale;
            GameObject newObj = (GameObject)GameObject.Instantiate(assetObject);
            newObj.transform.parent = itemContainer;
            newObj.transform.localPosition = newLocalPosition;
            newObj.transform.localScale = newLocalScale;
        }
        menuBtn.enabled = invItem.IsStoreEnabled;

        // A selected row goes through ToggleSelection, which also calls SetSelectionStateVisual;
        // other rows only refresh the visual.
        if (IsSelected)
        {
            ToggleSelection();
        }
        else
        {
            SetSelectionStateVisual();
        }
    }

    public override void ToggleSelection()
    {
        // Base toggling runs first so that SetSelectionStateVisual reads the updated IsSelected.
        base.ToggleSelection();
        SetSelectionStateVisual();
    }

    void SetSelectionStateVisual()
    {
        if (IsSelected)
        {
            menuBtn.transform.localScale = Vector3.one * 1.125f;
        }
        else
        {
            menuBtn.transform.localScale = Vector3.one;
        }
    }
}
