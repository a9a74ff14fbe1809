/*
 * Builds the store inventory from an XML resource in two passes. The first pass streams the tags:
 * each group tag with an id starts a new group, and the item tags that follow are added to that
 * group's list. Each item loads its saved state and is purchased at once if it is free. The second
 * pass links each item to the item named in its requirement. It then hands each bank item whose
 * type name does not start with "nuts" to IAPManager as a real-money item.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryLoader 
{
	private const string XML_FOLDER_LOCATION = "Store/";
	
	private const string XML_FILE_NAME = "Store";
	
	public static InventoryMaster LoadInventory()
	{
		List<InventoryGroup> invGroups = new List<InventoryGroup>();
		
		List<InventoryItem> invItems = new List<InventoryItem>();
		
		string fileQueried = ResourceLoader.LoadXMLFromResources(XML_FOLDER_LOCATION + XML_FILE_NAME);
		TinyXmlReader xmlReader = new TinyXmlReader( fileQueried );
		
		string att;
		string attValue;
		string idStr = string.Empty;
		
		// groupType and invItems carry over from tag to tag, so each item joins the most recent
		// group that had an id. Items that appear before any group go into a list that no group
		// holds, with type Unset.
		InventoryGroupTypes groupType = InventoryGroupTypes.Unset;
		
		InventoryGroup invGroup;
		while(xmlReader.Read()) 
		{
			if(xmlReader.isOpeningTag && xmlReader.tagName == "group")
			{
				idStr = string.Empty;
				
				for (int i = 0; i < xmlReader.attributes.Length; i++)	// iterate though the attributes
				{
					att = xmlReader.attributes[i];
					attValue = xmlReader.attributeValues[i];
					
					if(att == "id")
					{
						idStr = attValue;
					}
				}
				
				if(idStr != string.Empty)
				{	 
					// Enum.Parse throws if the id does not name an InventoryGroupTypes member.
					groupType = (InventoryGroupTypes) System.Enum.Parse(typeof(InventoryGroupTypes), idStr ); // convert string to enum
					
					invItems = new List<InventoryItem>();
					
					invGroup = new InventoryGroup(groupType, idStr, invItems);
					
					invGroups.Add(invGroup);
				}
				else
				{
					Debug.LogError("Store Group ID missing");
				}
				
			}
			else if(xmlReader.isOpeningTag && xmlReader.tagName == "item")
			{
				
				InventoryItem invItem = ParseItem(groupType, xmlReader.attributes, xmlReader.attributeValues);
				invItem.Load();
				
				// A free item (price 0) is marked as purchased as soon as it loads.
				if(invItem.Price == 0)
				{
					invItem.Purchase();
				}
				
				invItems.Add(invItem);
			}	
		}
		
		InventoryMaster invMaster = new InventoryMaster(invGroups);
		
		List<InventoryItem> realCurrencyItems = new List<InventoryItem>();
		
		bool isNutsPack = false;
		
		// This pass runs after every group exists, so a requirement can name an item from any
		// group, whether it appears earlier or later in the file.
		foreach(InventoryGroup group in invMaster.Groups)
		{
			foreach(InventoryItem item in group.Items)
			{
				if(item.ItemRequirementStr != string.Empty)
				{
					InventoryItemTypes type = (InventoryItemTypes) System.Enum.Parse(typeof(InventoryItemTypes), item.ItemRequirementStr ); // convert string to enum
					
					item.SetInventoryItemRequirement(invMaster.GetItemByType(type));
				}
				
				if(group.GroupType == InventoryGroupTypes.Bank)
				{
					// In the bank group, types starting with "nuts" are soft currency; every other
					// bank item goes to IAPManager as a real-money item.
					isNutsPack = item.Type.ToString().StartsWith("nuts");
					
					if(!isNutsPack)
					{
						realCurrencyItems.Add(item);
					}
				}
			}
		}
		
		IAPManager.Instance.SetRealCurrencyItems(realCurrencyItems);
		
		return invMaster;
	}
	
	/// <summary>
	/// Matches known attributes by name and ignores any others; missing ones keep their defaults
	/// (store enabled, other flags false, numbers 0). Numbers and booleans use Parse, so a
	/// malformed value throws. Price is parsed with the invariant culture, so "1.99" reads the same
	/// under any locale.
	/// </summary>
	private static InventoryItem ParseItem(InventoryGroupTypes groupType, string[] attributes, string[] attributeValues)
	{
		InventoryItem newItem;
		
		string att;
		string attValue;
		
		InventoryItemTypes id = InventoryItemTypes.Unset;
		
		bool canActivate = false;
		bool canConsume = false;
		bool currencyIsSoft = false;
		
		double priceValue = 0;
		int quantity = 0;
		int unlockRank = 0;
		
		string batchID = string.Empty;
		string itemRequirementStr = string.Empty;
		
		bool storeEnabled = true;
		
		for (int i = 0; i < attributes.Length; i++)	// iterate though the attributes
		{
			att = attributes[i];
			attValue = attributeValues[i];
			
			if(att == "id")
			{
				id = (InventoryItemTypes) System.Enum.Parse(typeof(InventoryItemTypes), attValue ); // convert string to enum
			}
			else if(att == "canActivate")
			{
				canActivate = bool.Parse(attValue);
			}
			else if(att == "canConsume")
			{
				canConsume = bool.Parse(attValue);
			}
			else if(att == "currencyIsSoft")
			{
				currencyIsSoft = bool.Parse(attValue);
			}
			else if(att == "price")
			{
				priceValue = double.Parse(attValue, System.Globalization.CultureInfo.InvariantCulture); 
			}
			else if(att == "quantity")
			{
				quantity = int.Parse(attValue); 
			}
			else if(att == "unlockRank")
			{
				unlockRank = int.Parse(attValue); 
			}
			else if(att == "batchID")
			{
				batchID = attValue;
			}
			else if(att == "itemRequirement")
			{
				itemRequirementStr = attValue;
			}
			else if(att == "storeEnabled")
			{
				storeEnabled = bool.Parse(attValue);
			}
		}
		
		// Unset is the starting value, so an item with no id attribute is logged and yields null.
		if(id == InventoryItemTypes.Unset)
		{
			Debug.LogError("Store Item Missing Type:" + id);
			return null;
		}
		
		newItem = new InventoryItem(groupType, id, canActivate, canConsume, currencyIsSoft, 
			priceValue, quantity, unlockRank, batchID, itemRequirementStr, storeEnabled);
		
		// Bank items skip localization; all other items get a localized title and description.
		if(groupType != InventoryGroupTypes.Bank)
		{
			newItem = UpdateItemLanguageSpecifics(newItem);
		}
		
		return newItem;
	}
	
	/// <summary>
	/// Looks up text in the table named after the item's group, using keys made from the type name
	/// plus "_Title" and "_Description". The locked variants are passed as empty strings.
	/// </summary>
	private static InventoryItem UpdateItemLanguageSpecifics(InventoryItem item)
	{
		string languageKeyPrefix = item.Type.ToString() + "_";
	
		string groupId = item.GroupType.ToString();
		
		string titleStr = LocalizationManager.GetText(groupId, languageKeyPrefix+"Title");
		
		string titleLockedStr = string.Empty; // not used right now
		
		string descriptionStr =  LocalizationManager.GetText(groupId, languageKeyPrefix+"Description");
		
		string descriptionLockedStr = string.Empty; // not used right now
		
		item.UpdateLanguageSpecifics(titleStr, titleLockedStr, descriptionStr, descriptionLockedStr);
		
		return item;
	}
}
