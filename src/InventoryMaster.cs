/*
 * Top-level container of inventory groups with linear lookups. Both lookups return the first match
 * in list order, or null. Item lookup scans every group's items, so a type present in two groups
 * resolves to the earlier group.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryMaster {
	private List<InventoryGroup> groups;

	public InventoryMaster(List<InventoryGroup> groups) {
		this.groups = groups;
	}
	
	public List<InventoryGroup> Groups{
		get{return groups;}
	}
	
	public InventoryGroup GetGroupByType(InventoryGroupTypes groupType) {
		for(int i = 0; i < groups.Count; i++) {
			if(groups[i].GroupType == groupType) {
				return groups[i];
			}
		}
		return null;
	}
	
	public InventoryItem GetItemByType(InventoryItemTypes itemType) {
		foreach(InventoryGroup group in groups) {
			foreach(InventoryItem item in group.Items) {
				if(item.Type == itemType) {
					return item;
				}
			}
		}
		return null;
	}
	
	public override string ToString () {
		string s = "InventoryMaster:\n";
		foreach(InventoryGroup group in groups) {
			s += group.ToString() + "\n";
		}
		return s;
	}
}
