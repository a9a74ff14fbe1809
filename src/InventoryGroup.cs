/*
 * Groups store items under one group type and title and answers lookups over the list it was
 * given. The list is held by reference, so changes made through Items or by the creator are seen
 * by every lookup.
 */
using System;
using System.Collections.Generic;

public class InventoryGroup {
	private InventoryGroupTypes groupType = InventoryGroupTypes.Unset;
	private string title = string.Empty;
	private List<InventoryItem> items = new List<InventoryItem>();
	
	public InventoryGroup(InventoryGroupTypes groupType, string title, List<InventoryItem> items) {
		this.groupType = groupType;
		this.title = title;
		this.items = items;
	}
	
	public InventoryGroupTypes GroupType {
		get {return groupType;}
	}
	
	public string Title {
		get {return title;}
	}
	
	public List<InventoryItem> Items {
		get {return items;}
	}
	
	/// <summary>
	/// Returns the first activated item, or null when none is. Any later activated item is logged
	/// and deactivated, which saves it, so reading the selection also leaves at most one item
	/// active in the group.
	/// </summary>
	public InventoryItem GetSelectedInventoryItem() {
		InventoryItem selectedInvItem = null;
		foreach(InventoryItem item in items) {
			if(item.Activated) {
				if(selectedInvItem == null) {
					selectedInvItem = item;
				}else{
					UnityEngine.Debug.LogWarning("Error Exists Where Multiple Items are Activated within " + groupType + ". Disableing all others");
					item.Deactivate();
				}
			}
		}
		return selectedInvItem;
	}
	
	public InventoryItem GetItemByType(InventoryItemTypes invItemType) {
		InventoryItem foundItem = null;
		foreach(InventoryItem item in items) {
			if(item.Type == invItemType) {
				foundItem = item;
				break;
			}
		}
		return foundItem;
	}

 	public InventoryItem GetItemByTypeStr(string invItemTypeStr) {
		InventoryItem foundItem = null;
		foreach(InventoryItem item in items) {
			// Exact, case-sensitive match against the enum name, unlike the case-insensitive
			// InventoryItem.GetTypeFromString.
			if(item.Type.ToString() == invItemTypeStr) {
				foundItem = item;
				break;
			}
		}
		return foundItem;
	}
	
	public override string ToString () {
		string s = "Group:" + groupType + ", Title:"+title +", Items:\n";
		foreach(InventoryItem item in items) {
			s += item.ToString() + "\n";
		}
		return s;
	}
}
