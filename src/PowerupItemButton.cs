/*
 * Shows one powerup's localized title, description and icon, all chosen from its type name, along
 * with a price coloured by whether the player can afford it. Buy clicks are forwarded through
 * OnPowerupBuyClicked, and the subscriber handles the purchase.
 */
using UnityEngine;
using System;

public class PowerupItemButton : MonoBehaviour {
	
	public InventoryItemTypes type;
	
	public tk2dTextMesh titleTextMesh;
	public tk2dSprite icon;
	
	public tk2dTextMesh descriptionTextMesh;
	
	public tk2dTextMesh costTextMesh;
	
	public MenuButton buyButton;
	
	private InventoryItem invItem;
	
	public InventoryItem InvItem
	{
		get
		{
			return invItem;
		}
	}
	
	public event Action<PowerupItemButton> OnPowerupBuyClicked;
	
	// Use this for initialization
	void Start () 
	{
		if(titleTextMesh != null)
		{
			titleTextMesh.text = LocalizationManager.GetText("Powerups", type.ToString() + "_Title").ToUpper();
			titleTextMesh.Commit();
		}
		
		if(descriptionTextMesh != null)
		{
			descriptionTextMesh.text = LocalizationManager.GetText("Powerups", type.ToString() + "_Description").ToUpper();
			descriptionTextMesh.Commit();
		}
		
		// The sprite collection needs a sprite whose name matches the type name exactly.
		icon.spriteId = icon.GetSpriteIdByName(type.ToString());
	}
	
	/// <summary>
	/// Looks up the inventory item on the first call and caches it for later calls. The price turns
	/// red when the player lacks enough currency, so call this again after currency changes.
	/// </summary>
	public void Refresh()
	{
		if(invItem == null)
		{
			invItem = GlobalStorage.Instance.InventoryMaster.GetItemByType(type);
		}
		
		costTextMesh.text = string.Empty + invItem.Price;
		
		if(invItem.DoesHaveEnoughCurrency())
		{
			costTextMesh.color = Color.white;
		}
		else
		{
			costTextMesh.color = Color.red;
		}
		
		costTextMesh.Commit();
	}
	
	void OnEnable()
	{
		buyButton.OnClicked += AttemptPurchase;
	}
	
	void OnDisable()
	{
		buyButton.OnClicked -= AttemptPurchase;
	}
	
	private void AttemptPurchase()
	{	
		if(OnPowerupBuyClicked != null)
		{
			OnPowerupBuyClicked(this);
		}
	}
}
