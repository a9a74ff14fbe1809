using System;
using UnityEngine;

/// <summary>
/// The store page of the "Menus" scene as the store jobs touch it, added to what MenusScene places: the category
/// buttons on the primary view, the list (its row template, pool, scroll area and layout), the bank's pack rows
/// and the leaderboard rows. The list is a column at the screen's right edge, clear of the other buttons' spots;
/// its rows lie in front of the scroll area, which lies in front of the page.
/// </summary>
public class StoreScene
{
	public const float ListX = 8.5f;
	public const float ListTop = 3f;

	public MenusScene Menus;
	public StorePage Page;
	public MenuButton[] Categories;

	/// <summary>
	/// A fresh engine, the save prepared by the caller (or kept, for a restart), the ad manager kept from the
	/// title screen, then the "Menus" scene run until its first page is open.
	/// </summary>
	public static StoreScene Enter(Action save = null, bool restart = false)
	{
		if (restart)
		{
			Application.Quit();
			Host.Reset();
			PlayerPrefs.ReloadFromDisk();
		}
		else
		{
			Play.Fresh();
		}
		MenuButtonManager.DisableInputs(0f);
		TimeManager.SetRegularTimeScale();
		if (save != null)
		{
			save();
		}
		GameObject ads = new GameObject("AdManager");
		ads.SetActive(false);
		ads.AddComponent<PlayHaven.PlayHavenManager>();
		ads.AddComponent<AdManager>();
		ads.SetActive(true);
		StoreScene store = new StoreScene();
		store.Menus = MenusScene.Place(store.Add);
		Play.Seconds(0.2f);
		return store;
	}

	/// <summary>The category button that opens that group.</summary>
	public MenuButton Category(InventoryGroupTypes type)
	{
		return Array.Find(Categories, b => b.GetComponent<StoreListSelectionBtn>().type == type);
	}

	private void Add(MenusScene s)
	{
		Page = s.StorePage;
		InventoryGroupTypes[] types = { InventoryGroupTypes.PrimaryWeapons, InventoryGroupTypes.PowerWeapons, InventoryGroupTypes.Gear, InventoryGroupTypes.Powerups };
		Categories = new MenuButton[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			Categories[i] = s.Button(Page.primaryView.transform, types[i] + "Btn");
			StoreListSelectionBtn selection = Categories[i].gameObject.AddComponent<StoreListSelectionBtn>();
			selection.type = types[i];
			s.Fill(selection);
		}
		Page.listSelectionBtns = Categories;

		ListController list = s.ListController;
		Page.listView.transform.localPosition = new Vector3(ListX, ListTop, 0f);
		list.itemsContainer.localPosition = new Vector3(0f, 0f, -1f);
		list.listItemPrefab = ListItemPrefab(s);
		list.betweenItemsGap = 0f;
		list.listHeight = 5f;
		Transform scroll = list.listScrollableMenuBtn.transform;
		scroll.localPosition = new Vector3(0f, -2f, -0.5f);
		scroll.GetComponent<BoxCollider>().size = new Vector3(0.8f, 5f, 0.1f);
		list.listScrollableMenuBtn.registerPressFromChildren = true;

		s.BankView.purchaseBtns = new PurchaseBtn[10];
		for (int i = 0; i < s.BankView.purchaseBtns.Length; i++)
		{
			MenuButton row = s.Button(s.BankView, "PackRow" + i);
			PurchaseBtn pack = row.gameObject.AddComponent<PurchaseBtn>();
			pack.menuBtn = row;
			s.Fill(pack);
			s.BankView.purchaseBtns[i] = pack;
		}

		Page.leaderboardView.entries = new LeaderboardEntry[9];
		for (int i = 0; i < 9; i++)
		{
			Page.leaderboardView.entries[i] = MenusScene.Child(Page.leaderboardView, "Entry" + i).AddComponent<LeaderboardEntry>();
			s.Fill(Page.leaderboardView.entries[i]);
		}
	}

	/// <summary>The row template: an inactive store list item, one unit high, with its button as a child.</summary>
	private static GameObject ListItemPrefab(MenusScene s)
	{
		GameObject prefab = MenusScene.Child(s.StorePage, "StoreListRow");
		prefab.SetActive(false);
		StoreListItemController item = prefab.AddComponent<StoreListItemController>();
		item.defaultHeight = 1f;
		GameObject button = MenusScene.Child(prefab, "Button");
		button.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.1f);
		item.menuBtn = button.AddComponent<MenuButton>();
		s.Fill(item);
		return prefab;
	}
}
