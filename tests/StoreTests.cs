/*
 * Drives the store page of the "Menus" scene through StoreScene.Enter, which runs a save callback
 * before the scene starts, then clicks, drags and waits through the Play and Host frame helpers
 * while asserting on the page, PlayerStats, SaveData and the calls GoogleIAB records. The helpers
 * at the top find items, rows and dialogs. Pick builds on Row and Drag to bring a row into the
 * list's window before clicking it. Several tests call StoreScene.Enter(null, true) to restart
 * from disk and check what the save kept. Dispose runs after each test and undoes the bond
 * listings and the donation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The store jobs (issue 10): browsing, buying with nuts or bonds, gear rentals, the store tutorial, rank-up
/// alerts, the bank, donating, thank-you and leaderboards, on the store page of the "Menus" scene (StoreScene).
/// </summary>
public class StoreTests : IDisposable
{
	/// <summary>
	/// Every product id is this prefix plus a pack name, so the strings GoogleIAB records can be
	/// matched whole.
	/// </summary>
	const string Sku = IAPManager.IAP_PREFIX;
	/// <summary>
	/// Indexed by pack number minus one: bondspurchase1 is listed at BondPrices[0]. Job 6 expects
	/// the bank's bond rows to show these exact strings after the five nut pack costs.
	/// </summary>
	static readonly string[] BondPrices = { "$0.99", "$4.99", "$9.99", "$19.99", "$49.99" };

	/// <summary>The billing stand-in forgets what these tests listed and bought.</summary>
	public void Dispose()
	{
		for (int i = 0; i < BondPrices.Length; i++)
		{
			// A null price undoes what ListBondPacks listed, so a test that never calls it finds
			// no bond packs.
			GoogleIAB.ListProductForTest(Sku + "bondspurchase" + (i + 1), null);
		}
		// Consuming the donation keeps a donation approved in one test from still being owned in
		// the next.
		GoogleIAB.consumeProduct(Sku + "donation");
	}

	/// <summary>
	/// Once the catalogue is loaded, the store lists the bond packs at their prices, so the menus' product query
	/// gets them (the billing stand-in answers at once, so a query during the catalogue's own load must find none).
	/// </summary>
	static void ListBondPacks()
	{
		// Touching the instance first makes the catalogue load before the packs are listed.
		// Listing them before that load would let the load's own query find nothing.
		GlobalStorage.Instance.Empty();
		for (int i = 0; i < BondPrices.Length; i++)
		{
			GoogleIAB.ListProductForTest(Sku + "bondspurchase" + (i + 1), BondPrices[i]);
		}
	}

	/// <summary>
	/// The tests read Quantity and Activated from this object after store actions, so they rely on
	/// it being the item the store changes.
	/// </summary>
	static InventoryItem Item(InventoryItemTypes type)
	{
		return GlobalStorage.Instance.InventoryMaster.GetItemByType(type);
	}

	/// <summary>Gear rented that many hours ago and worn, as a save holds it.</summary>
	static InventoryItem Rent(InventoryItemTypes type, double hoursAgo)
	{
		InventoryItem gear = Item(type);
		gear.Earn(1);
		gear.Activate();
		// Backdating the purchase time is what ages the rental. In Job 3, one hour ago leaves 22
		// HRS 59 MINS on the timer, and 24.05 hours ago has already expired when the store loads.
		gear.UpdateTimeOfLastPurchase(DateTime.Now.AddHours(-hoursAgo));
		// Saved so the store finds the rental in the save when the scene starts.
		gear.Save();
		return gear;
	}

	/// <summary>A daily-reward streak of one day, collected today: the menus open on the store.</summary>
	static void CollectedToday()
	{
		SaveData.SetNumOfDaysInARowDailyRewardsStreak(1);
		SaveData.SetTimeStartDailyRewardsStreak(DateTime.Now);
	}

	/// <summary>The side box DialogSystem shows, or null.</summary>
	static DialogBoxRight SideDialog()
	{
		return (DialogBoxRight)UnityEngine.Object.FindObjectOfType(typeof(DialogBoxRight));
	}

	static StoreListItemController Row(StoreScene s, InventoryItemTypes type)
	{
		// Each row's DataObj is the InventoryItem it shows. First throws when no row holds that
		// type, so a missing row fails the test at once.
		return (StoreListItemController)s.Menus.ListController.ListItems.First(r => ((InventoryItem)r.DataObj).Type == type);
	}

	/// <summary>Presses on the row, moves the pointer up (or down) by that many world units over a second, holds, and lets go.</summary>
	static void Drag(StoreScene s, Component row, float up)
	{
		Vector3 from = s.Menus.MenuCam.WorldToScreenPoint(row.transform.position);
		// Both points go through the menu camera, so the pixel offset matches a move of that many
		// world units whatever the camera's size.
		float pixels = s.Menus.MenuCam.WorldToScreenPoint(row.transform.position + Vector3.up * up).y - from.y;
		// One frame pressed with no movement registers the press on the row first.
		Input.SetMouse(from, true);
		Host.RunFrame(Play.Frame);
		// Thirty equal steps; at step i the pointer has covered i/30 of the offset.
		for (int i = 1; i <= 30; i++)
		{
			Input.SetMouse(from + new Vector3(0f, pixels * i / 30f, 0f), true);
			Host.RunFrame(Play.Frame);
		}
		// Held still before letting go. Job 1 then expects the list to stay where the drag left
		// it.
		for (int i = 0; i < 10; i++)
		{
			Host.RunFrame(Play.Frame);
		}
		// The release happens at the far end, away from where the press began. Job 1 relies on
		// this not counting as a click on the row.
		Input.SetMouse(from + new Vector3(0f, pixels, 0f), false);
		Host.RunFrame(Play.Frame);
	}

	/// <summary>Drags the list up from its bottom row until the row is in the list's window, then clicks it.</summary>
	static void Pick(StoreScene s, InventoryItemTypes type)
	{
		StoreListItemController row = Row(s, type);
		// With ListTop at 3 the window's bottom row sits near y = -1. A row counts as in the
		// window once its y is no lower than -1.5.
		float bottom = StoreScene.ListTop - 4f;
		while (row.transform.position.y < bottom - 0.5f)
		{
			// Each pass grabs whichever row is nearest that bottom and drags it up 4 units,
			// bringing lower rows into the window one step at a time.
			Drag(s, s.Menus.ListController.ListItems.OrderBy(r => Math.Abs(r.transform.position.y - bottom)).First(), 4f);
		}
		s.Menus.Click(row.menuBtn);
	}

	/// <summary>The dialog box DialogSystem shows (not the side box), or null.</summary>
	static DialogBox Dialog()
	{
		// FindObjectsOfType(DialogBox) also returns derived boxes. The exact type test drops the
		// side box and keeps only the main one.
		return ((DialogBox[])UnityEngine.Object.FindObjectsOfType(typeof(DialogBox))).FirstOrDefault(d => d.GetType() == typeof(DialogBox));
	}

	/// <summary>Answers OK to the dialog and waits for what follows to settle.</summary>
	static void Answer(StoreScene s, DialogBox dialog)
	{
		s.Menus.Click(dialog.okBtn);
		Play.Seconds(0.3f);
	}

	static DialogBox WaitForDialog(string title)
	{
		// Polls for up to 2 seconds. On failure the message names the title that is showing
		// instead, or none.
		Assert.True(Play.Until(() => Dialog() != null && Dialog().titleTextMesh.text == title, 2f), "dialog " + title + ", showing " + (Dialog() == null ? "none" : Dialog().titleTextMesh.text));
		return Dialog();
	}

	// Job 1 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void ACategoryOpensItsListSelectsTheFirstNotOwnedScrollsAndCloses()
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			// With Blunderbuss_1 and SMG_1 owned, the power weapons list opens on M16_1.
			Item(InventoryItemTypes.Blunderbuss_1).Earn(1);
			Item(InventoryItemTypes.SMG_1).Earn(5);
		});
		ListController list = s.Menus.ListController;
		s.Menus.Click(s.Category(InventoryGroupTypes.PowerWeapons));

		// The power weapons group gives 20 rows, one per item.
		Assert.Equal(20, list.ListItems.Count);
		Assert.Equal("POWER WEAPONS", s.Page.categoryTopBar.titleTextMesh.text);
		// Opening a category slides the list in at ListX and moves the primary view off screen.
		Assert.Equal(StoreScene.ListX, s.Page.listView.transform.localPosition.x);
		Assert.NotEqual(0f, s.Page.primaryView.transform.localPosition.x);
		StoreListItemController m16 = Row(s, InventoryItemTypes.M16_1);
		Assert.Same(m16.menuBtn, list.CurrSelectedListItem);
		Assert.True(m16.IsSelected);
		Assert.Equal(0f, s.Page.storeFocusItem.transform.localPosition.x);
		Assert.Equal("ASSAULT RIFLE", s.Page.storeFocusItem.titleTextMesh.text);
		// Selecting the row also attaches that weapon to the character model and shows it.
		Assert.Equal("M16_1", s.Page.playerCharacter.LastAttachedWeapon.name);
		Assert.True(s.Page.playerCharacter.LastAttachedWeapon.gameObject.activeSelf);

		// The selected row is the first row and sits at the list's top.
		Assert.Equal(StoreScene.ListTop, m16.transform.position.y, 3);

		// A drag scrolls the list and stays; a drag down past its top springs back; neither clicks a row.
		Drag(s, Row(s, InventoryItemTypes.SawedOff_1), 4f);
		// After dragging up 4 units, the item container rests at y 6 to one decimal place and is
		// still there a second later.
		Assert.Equal(6f, list.itemsContainer.localPosition.y, 1);
		Play.Seconds(1f);
		Assert.Equal(6f, list.itemsContainer.localPosition.y, 1);
		// Dragging down 7 units pulls past the top. The container must return to 0 within 2
		// seconds, and the selection must stay unchanged.
		Drag(s, Row(s, InventoryItemTypes.RPG_1), -7f);
		Assert.True(Play.Until(() => Math.Abs(list.itemsContainer.localPosition.y) < 0.01f, 2f), "at " + list.itemsContainer.localPosition.y);
		Assert.Same(m16.menuBtn, list.CurrSelectedListItem);

		// Back undoes each part of the opening: the primary view returns to 0, the list and focus
		// item leave, and the weapon model is removed.
		s.Menus.Click(s.Page.categoryTopBar.backBtn);
		Assert.Equal(0f, s.Page.primaryView.transform.localPosition.x);
		Assert.NotEqual(StoreScene.ListX, s.Page.listView.transform.localPosition.x);
		Assert.NotEqual(0f, s.Page.storeFocusItem.transform.localPosition.x);
		Assert.Null(s.Page.playerCharacter.LastAttachedWeapon);
		Play.NoErrors();
	}

	// Job 2 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void BuyingTakesTheNutsUnlocksTheWeaponAndSavesAndWithoutEnoughOkOpensTheBank()
	{
		// 5500 nuts at rank 3. The pistol costs 5000, so 500 remain after the purchase below.
		StoreScene s = StoreScene.Enter(() =>
		{
			SaveData.SetPlayerRank(3);
			SaveData.SetTotalNuts(5500);
		});
		s.Menus.Click(s.Category(InventoryGroupTypes.PrimaryWeapons));
		StoreListItemController row = Row(s, InventoryItemTypes.Knockback_Pistol_1);
		Assert.Same(row.menuBtn, s.Menus.ListController.CurrSelectedListItem);
		Assert.False(row.purchasedMessage.activeSelf);

		s.Menus.Click(s.Page.storeFocusItem.buyBtn);
		Assert.Equal(500, PlayerStats.Instance.TotalNuts);
		Assert.Equal(1, Item(InventoryItemTypes.Knockback_Pistol_1).Quantity);
		Assert.Equal(InventoryItemTypes.Knockback_Pistol_1, WeaponManager.Instance.GetUnlockedPrimaryWeaponInventoryType());
		Assert.True(row.purchasedMessage.activeSelf);
		Assert.False(row.valueTextMesh.gameObject.activeSelf);
		Assert.True(s.Page.storeFocusItem.purchasedMessage.activeSelf);
		Assert.False(s.Page.storeFocusItem.buyBtn.gameObject.activeSelf);
		// The on-screen count catches up over time, so it is polled for up to 3 seconds instead of
		// being read at once.
		Assert.True(Play.Until(() => s.Menus.RankCurrencyDisplay.softCurrencyCountTextMesh.text == "500", 3f));
		// Reloading from disk shows the purchase was written to the save and not only held in
		// PlayerStats.
		PlayerPrefs.ReloadFromDisk();
		Assert.Equal(500, SaveData.GetTotalNuts());
		Assert.Equal(1, SaveData.GetInventoryQuantity(Item(InventoryItemTypes.Knockback_Pistol_1)));
		Assert.True(SaveData.GetInventoryActivated(Item(InventoryItemTypes.Knockback_Pistol_1)));

		s.Menus.Click(s.Page.categoryTopBar.backBtn);
		s.Menus.Click(s.Category(InventoryGroupTypes.PowerWeapons));
		// The 500 nuts left do not cover this purchase. The nuts and Blunderbuss_1's quantity stay
		// unchanged while the dialog shows.
		s.Menus.Click(s.Page.storeFocusItem.buyBtn);
		DialogBox dialog = WaitForDialog("NOT ENOUGH NUTS");
		Assert.Equal(500, PlayerStats.Instance.TotalNuts);
		Assert.Equal(0, Item(InventoryItemTypes.Blunderbuss_1).Quantity);
		// OK on that dialog opens the bank. The bank view slides in, the title becomes BANK, and
		// the list, focus item and weapon model leave.
		s.Menus.Click(dialog.okBtn);
		Assert.Equal(0f, s.Page.bankView.transform.localPosition.x);
		Assert.Equal("BANK", s.Page.categoryTopBar.titleTextMesh.text);
		Assert.NotEqual(StoreScene.ListX, s.Page.listView.transform.localPosition.x);
		Assert.NotEqual(0f, s.Page.storeFocusItem.transform.localPosition.x);
		Assert.Null(s.Page.playerCharacter.LastAttachedWeapon);
		Assert.True(Play.Until(() => !dialog.gameObject.activeSelf, 1f));
		Play.NoErrors();
	}

	// Job 3 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void RentingOverActiveGearAsksFirstExpiredGearIsTakenOffAndOwnedGearActivates()
	{
		InventoryItem expired = null, pound = null;
		StoreScene s = StoreScene.Enter(() =>
		{
			SaveData.SetPlayerRank(6);
			SaveData.SetTotalNuts(5000);
			SaveData.SetIsGearTutorialComplete();
			expired = Rent(InventoryItemTypes.Magnetic, 24.05);
			pound = Rent(InventoryItemTypes.GroundPound, 1);
			// The expired gear is activated again after GroundPound was rented. The assertions
			// below show the load still strips it and leaves GroundPound on.
			expired.Activate();
		});
		InventoryItem kick = Item(InventoryItemTypes.SlideKick);
		// Loading removes the expired rental: it has no quantity and is not active.
		Assert.Equal(0, expired.Quantity);
		Assert.False(expired.Activated);
		Assert.True(pound.Activated);

		// Agreeing to replace it with gear the nuts don't cover keeps the active gear.
		PlayerStats.Instance.IncTotalNuts(-4500, true);
		s.Menus.Click(s.Category(InventoryGroupTypes.Gear));
		Pick(s, InventoryItemTypes.SlideKick);
		s.Menus.Click(s.Page.storeFocusItem.buyBtn);
		Answer(s, WaitForDialog("REPLACE GEAR?"));
		s.Menus.Click(WaitForDialog("NOT ENOUGH NUTS").cancelBtn);
		Assert.True(pound.Activated);
		Assert.Equal(0, kick.Quantity);
		// The nuts are restored before the second attempt, and back closes the list so the
		// category can be opened again.
		PlayerStats.Instance.IncTotalNuts(4500, true);
		s.Menus.Click(s.Page.categoryTopBar.backBtn);

		s.Menus.Click(s.Category(InventoryGroupTypes.Gear));
		// Reopening gear selects the active gear, GroundPound.
		Assert.Same(Row(s, InventoryItemTypes.GroundPound).menuBtn, s.Menus.ListController.CurrSelectedListItem);
		Pick(s, InventoryItemTypes.SlideKick);
		Assert.Equal("RENT", s.Page.storeFocusItem.buyBtnTextMesh.text);
		s.Menus.Click(s.Page.storeFocusItem.buyBtn);
		DialogBox dialog = WaitForDialog("REPLACE GEAR?");
		// Nothing is charged or granted until the player agrees.
		Assert.Equal(0, kick.Quantity);
		Answer(s, dialog);

		// Only one gear stays active: SlideKick replaces GroundPound, and 1000 nuts are taken.
		Assert.True(kick.Activated);
		Assert.False(pound.Activated);
		Assert.Equal(4000, PlayerStats.Instance.TotalNuts);
		tk2dTextMesh timer = s.Page.activeGearTimeRemaining.timeRemainingTextMesh;
		Assert.True(timer.gameObject.activeInHierarchy);
		// A fresh rental shows 23 HRS 59 MINS, one hour more than GroundPound's rental from an
		// hour ago.
		Assert.EndsWith("23 HRS 59 MINS", timer.text);
		Assert.True(Row(s, InventoryItemTypes.SlideKick).activatedMessage.activeSelf);
		Assert.True(Row(s, InventoryItemTypes.SlideKick).rentedMessage.activeSelf);
		Assert.False(Row(s, InventoryItemTypes.GroundPound).activatedMessage.activeSelf);

		// Owned gear shows no buy button. Activating it switches back at no cost, and the timer
		// shows the time left on GroundPound's own rental.
		Pick(s, InventoryItemTypes.GroundPound);
		Assert.False(s.Page.storeFocusItem.buyBtn.gameObject.activeSelf);
		s.Menus.Click(s.Page.storeFocusItem.activateBtn);
		Assert.True(pound.Activated);
		Assert.False(kick.Activated);
		Assert.EndsWith("22 HRS 59 MINS", timer.text);
		Assert.True(s.Page.storeFocusItem.activatedMessage.activeSelf);
		Assert.Equal(4000, PlayerStats.Instance.TotalNuts);
		Play.NoErrors();
	}

	// Job 4 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void TheFirstVisitAfterTheFirstRunGivesNutsGuidesTheSMGPurchaseAndNeverShowsAgain()
	{
		// One playthrough plus a reward collected today opens the menus on the store, where the
		// tutorial starts.
		StoreScene s = StoreScene.Enter(() =>
		{
			CollectedToday();
			SaveData.IncPlaythroughCount();
		});
		Answer(s, WaitForDialog("WELCOME TO THE STORE"));
		// The welcome pays 1000 nuts, and the background stays dimmed for the guided steps.
		Assert.Equal(1000, PlayerStats.Instance.TotalNuts);
		Assert.True(DialogSystem.Instance.background.activeSelf, "the rest stays dimmed");
		Assert.True(Play.Until(() => SideDialog() != null && SideDialog().titleTextMesh.text == "PICK A CATEGORY", 1f));

		// The Gear click is ignored while the tutorial guides the player: the primary view does
		// not move.
		s.Menus.Click(s.Category(InventoryGroupTypes.Gear));
		Assert.Equal(0f, s.Page.primaryView.transform.localPosition.x);
		s.Menus.Click(s.Category(InventoryGroupTypes.PowerWeapons));
		Assert.True(Play.Until(() => SideDialog() != null && SideDialog().titleTextMesh.text == "BUY THE SMG", 1f));
		Assert.Same(Row(s, InventoryItemTypes.SMG_1).menuBtn, s.Menus.ListController.CurrSelectedListItem);
		// SMG_1 costs 500 of the 1000 nuts and is bought as a quantity of 5.
		s.Menus.Click(s.Page.storeFocusItem.buyBtn);
		Assert.Equal(500, PlayerStats.Instance.TotalNuts);
		Assert.Equal(5, Item(InventoryItemTypes.SMG_1).Quantity);
		Answer(s, WaitForDialog("PURCHASE COMPLETE"));
		Assert.True(Play.Until(() => SideDialog() != null && SideDialog().titleTextMesh.text == "KEEP SHOPPING", 1f));

		// After a restart no dialog shows, and the nuts and the completed-tutorial flag come back
		// from the save.
		s = StoreScene.Enter(null, true);
		Play.Seconds(0.5f);
		Assert.Null(Dialog());
		Assert.Equal(500, PlayerStats.Instance.TotalNuts);
		Assert.True(SaveData.GetIsCrateWeaponTutorialComplete());
		Play.NoErrors();
	}

	// Job 5 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void ARankGainedInARunShowsOneAlertPerItemItUnlockedWhenTheStoreOpens()
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			CollectedToday();
			SaveData.IncPlaythroughCount();
			// A finished run worth 1500 kill XP, starting from a fresh save, lifts the rank to 3
			// on the stats page.
			GameStats run = new GameObject("GameStats").AddComponent<GameStats>();
			run.Init();
			run.AddKillXP(1500);
			run.StatsComplete = true;
		});
		s.Menus.Click(s.Menus.StatsPage.skipStatsFanfareBtn);
		Assert.True(Play.Until(() => s.Menus.StatsPage.continueBtn.gameObject.activeSelf, 10f));
		Assert.Equal(3, PlayerStats.Instance.PlayerRank);
		s.Menus.Click(s.Menus.StatsPage.continueBtn);
		// The ad asked for on leaving the stats holds the menu's input for 1.8 s.
		Play.Seconds(2f);

		List<string> alerts = new List<string>();
		// Collects the alerts until none appears within a second. Each one is answered so that the
		// next can show.
		while (Play.Until(() => Dialog() != null && Dialog().gameObject.activeSelf, 1f))
		{
			alerts.Add(Dialog().titleTextMesh.text + ": " + Dialog().descriptionTextMesh.text);
			Answer(s, Dialog());
		}
		// One alert per unlocked item, the power weapons first. After the last alert the menu is
		// left on the store page.
		Assert.Equal(new[]
		{
			"NEW POWER WEAPONS UNLOCKED: ASSAULT RIFLE IS NOW AVAILABLE IN THE STORE.",
			"NEW POWER WEAPONS UNLOCKED: SAWED-OFF IS NOW AVAILABLE IN THE STORE.",
			"NEW PRIMARY WEAPONS UNLOCKED: KNOCKBACK PISTOL IS NOW AVAILABLE IN THE STORE.",
		}, alerts);
		Assert.Equal(PrimaryMenu.PageTypes.Store, s.Menus.PrimaryMenu.currPage);
		Play.NoErrors();
	}

	// Job 6 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void TheBankListsPacksAndCreditsBondsOnlyForAPaidPurchaseAndNutsForBonds()
	{
		// The packs are listed in the save callback, after the catalogue has loaded, so the menus'
		// query finds them.
		StoreScene s = StoreScene.Enter(ListBondPacks);
		s.Menus.Click(s.Menus.RankCurrencyDisplay.openBankBtn);
		PurchaseBtn[] rows = s.Page.bankView.purchaseBtns;
		// The first five rows are nut packs paid for in bonds; the last five are bond packs bought
		// through billing.
		Assert.Equal(new[] { "nutspurchase1", "nutspurchase2", "nutspurchase3", "nutspurchase4", "nutspurchase5", "bondspurchase1", "bondspurchase2", "bondspurchase3", "bondspurchase4", "bondspurchase5" }, rows.Select(r => r.PurchaseType));
		Assert.Equal(new[] { "10", "25", "50", "100", "200" }.Concat(BondPrices), rows.Select(r => r.costTextMesh.text));
		Assert.Equal("1,000", rows[0].resultTextMesh.text);
		Assert.Equal("10", rows[5].resultTextMesh.text);
		// The save starts with 4 bonds.
		Assert.Equal(4, PlayerStats.Instance.TotalHardCurrency);

		// With no approved purchase the billing request fails: PURCHASE FAILED shows and no bonds
		// are added.
		s.Menus.Click(rows[5].menuBtn);
		Assert.Contains("GoogleIAB: purchaseProduct " + Sku + "bondspurchase1", GoogleIAB.calls);
		Answer(s, WaitForDialog("PURCHASE FAILED"));
		Assert.Equal(4, PlayerStats.Instance.TotalHardCurrency);

		// Once approved, bondspurchase1 adds 10 bonds, taking 4 to 14, and the total is written to
		// the save.
		GoogleIAB.ApproveNextPurchaseForTest(Sku + "bondspurchase1");
		s.Menus.Click(rows[5].menuBtn);
		Assert.Equal(14, PlayerStats.Instance.TotalHardCurrency);
		PlayerPrefs.ReloadFromDisk();
		Assert.Equal(14, SaveData.GetTotalHardCurrency());

		GoogleIAB.calls.Clear();
		// The first nut pack costs 10 bonds and gives 1,000 nuts: bonds go from 14 to 4 and nuts
		// from 0 to 1000, with no billing call and no dialog.
		s.Menus.Click(rows[0].menuBtn);
		Assert.Equal(4, PlayerStats.Instance.TotalHardCurrency);
		Assert.Equal(1000, PlayerStats.Instance.TotalNuts);
		Assert.DoesNotContain(GoogleIAB.calls, c => c.Contains("purchaseProduct"));
		Assert.Null(Dialog());
		Play.NoErrors();
	}

	// Job 7 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void ADonationCountsOnlyWhenPaidThenThankYouReplacesDonateAndAdsStopAlsoAfterARestart()
	{
		StoreScene s = StoreScene.Enter();
		PrimaryMenu menu = s.Menus.PrimaryMenu;
		// Without approval the donation fails, and the save and the buttons stay unchanged.
		s.Menus.Click(menu.donateBtn);
		Assert.Contains("GoogleIAB: purchaseProduct " + Sku + "donation", GoogleIAB.calls);
		Answer(s, WaitForDialog("PURCHASE FAILED"));
		Assert.False(SaveData.GetHasDonated());
		Assert.True(menu.donateBtn.gameObject.activeSelf);
		Assert.False(menu.thankYouBtn.gameObject.activeSelf);

		GoogleIAB.ApproveNextPurchaseForTest(Sku + "donation");
		s.Menus.Click(menu.donateBtn);
		Assert.False(menu.donateBtn.gameObject.activeSelf);
		Assert.True(menu.thankYouBtn.gameObject.activeSelf);
		PlayerPrefs.ReloadFromDisk();
		Assert.True(SaveData.GetHasDonated());
		// After a donation, closing the stats screen requests no ad. The restart checks that the
		// saved donation keeps it that way.
		AdManager.Instance.StatsScreenClosed();
		Assert.Empty(PlayHaven.PlayHavenContentRequester.calls);

		s = StoreScene.Enter(null, true);
		Assert.False(s.Menus.PrimaryMenu.donateBtn.gameObject.activeSelf);
		Assert.True(s.Menus.PrimaryMenu.thankYouBtn.gameObject.activeSelf);
		AdManager.Instance.StatsScreenClosed();
		Assert.Empty(PlayHaven.PlayHavenContentRequester.calls);
		Play.NoErrors();
	}

	// Job 8 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void ThankYouShowsItsHeaderAndTheNextThoughtEachTime()
	{
		StoreScene s = StoreScene.Enter(SaveData.SetHasDonated);
		ThankYou view = s.Page.thankYouView;
		List<string> thoughts = new List<string>();
		// Twelve openings: the thoughts run through 11 distinct messages and the twelfth repeats
		// the first, so they cycle in a fixed order.
		for (int i = 0; i < 12; i++)
		{
			s.Menus.Click(s.Menus.PrimaryMenu.thankYouBtn);
			Assert.Equal(0f, view.transform.localPosition.x);
			// Home is hidden while the view is open and shows again after back.
			Assert.False(s.Menus.PrimaryMenu.homeBtn.gameObject.activeSelf);
			thoughts.Add(view.messageText.text);
			s.Menus.Click(s.Page.categoryTopBar.backBtn);
			Assert.NotEqual(0f, view.transform.localPosition.x);
		}
		Assert.Equal("THANKS FOR YOUR SUPPORT", view.titleText.text);
		Assert.Equal("YOUR SUPPORT KEEPS THE ROBOTS COMING.", thoughts[0]);
		Assert.Equal("THANKS FOR PLAYING!", thoughts[1]);
		Assert.Equal("YOU ARE A HERO OF THE LANES.", thoughts[10]);
		Assert.Equal(11, thoughts.Distinct().Count());
		Assert.Equal(thoughts[0], thoughts[11]);
		Assert.True(s.Menus.PrimaryMenu.homeBtn.gameObject.activeSelf);
		Play.NoErrors();
	}

	// Job 9 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void LeaderboardsListTheirRowsAndHighlightThePlayersWhileTheMenuButtonStaysHidden()
	{
		StoreScene s = StoreScene.Enter();
		Assert.False(s.Menus.PrimaryMenu.leaderboardBtn.gameObject.activeSelf);
		// The menu's leaderboard button stays hidden, so the page's open method is called
		// directly.
		s.Page.OpenLeaderboards();

		Leaderboards view = s.Page.leaderboardView;
		Assert.Equal(0f, view.transform.localPosition.x);
		Assert.Equal("TOP SCORES", view.titleText.text);
		Assert.False(view.noDataText.gameObject.activeSelf);
		Assert.Equal("42130. ROBOTSHOOTER0", view.entries[0].playerName.text);
		Assert.Equal("32", view.entries[0].score.text);
		Assert.Equal("42134. YOURNAMEHERE", view.entries[4].playerName.text);
		Assert.Equal("16", view.entries[8].score.text);
		// Only entry 4, the player's own row, is drawn in magenta.
		Assert.Equal(new[] { 4 }, Enumerable.Range(0, 9).Where(i => view.entries[i].playerName.color == Color.magenta));
		Assert.All(view.entries, e => Assert.True(e.playerName.gameObject.activeSelf));
		Assert.False(s.Page.categoryTopBar.titleTextMesh.gameObject.activeSelf);
		Play.NoErrors();
	}

	// Rules ---------------------------------------------------------------------------------------------------

	[Theory]
	[InlineData(InventoryGroupTypes.PrimaryWeapons, null, InventoryItemTypes.Knockback_Pistol_1)]
	[InlineData(InventoryGroupTypes.PowerWeapons, "all", InventoryItemTypes.FreezeRay_2)]
	[InlineData(InventoryGroupTypes.Gear, "Magnetic", InventoryItemTypes.Magnetic)]
	[InlineData(InventoryGroupTypes.Gear, null, InventoryItemTypes.SlideKick)]
	[InlineData(InventoryGroupTypes.Powerups, "CrateDelivery", InventoryItemTypes.CrateDelivery)]
	public void AListOpensOnTheActiveGearTheFirstWeaponNotOwnedOrElseItsFirstOrLastItem(InventoryGroupTypes group, string owned, InventoryItemTypes selected)
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			SaveData.SetIsGearTutorialComplete();
			// "all" owns every item of the group, a type name owns only that item, and null owns
			// none.
			foreach (InventoryItem item in GlobalStorage.Instance.InventoryMaster.GetGroupByType(group).Items)
			{
				if (owned == "all" || owned == item.Type.ToString())
				{
					item.Earn(1);
					item.Activate();
					// Stamped now, so owned gear counts as a fresh rental and is not taken off at
					// load.
					item.UpdateTimeOfLastPurchase(DateTime.Now);
					item.Save();
				}
			}
		});
		s.Menus.Click(s.Category(group));
		// The five cases: no primary weapon owned selects Knockback_Pistol_1; every power weapon
		// owned selects FreezeRay_2; active Magnetic selects Magnetic; no gear owned selects
		// SlideKick; owned CrateDelivery selects itself.
		Assert.Same(Row(s, selected).menuBtn, s.Menus.ListController.CurrSelectedListItem);
		Assert.Equal(Item(selected).Title.ToUpper(), s.Page.storeFocusItem.titleTextMesh.text);
		if (group == InventoryGroupTypes.Gear)
		{
			// For gear, the selected item's model is placed in the scene under a name that starts
			// with its type.
			Assert.StartsWith(selected.ToString(), ((Gear)UnityEngine.Object.FindObjectOfType(typeof(Gear))).name);
		}
		Play.NoErrors();
	}

	/// <summary>
	/// Rank 1 locks the pistol behind rank 3, and rank 11 locks SMG_2 behind SMG. Revive costs 5
	/// bonds, so 4 bonds fail and 5 buy one.
	/// </summary>
	[Theory]
	[InlineData(InventoryGroupTypes.PrimaryWeapons, InventoryItemTypes.Knockback_Pistol_1, 1, 4, "REQUIRES:\nRANK 3", null, 0)]
	[InlineData(InventoryGroupTypes.PowerWeapons, InventoryItemTypes.SMG_2, 11, 4, "REQUIRES:\nSMG", null, 0)]
	[InlineData(InventoryGroupTypes.Powerups, InventoryItemTypes.Revive, 1, 4, null, "NOT ENOUGH BONDS", 0)]
	[InlineData(InventoryGroupTypes.Powerups, InventoryItemTypes.Revive, 1, 5, null, null, 1)]
	public void AnItemIsLockedBelowItsRankOrWithoutItsRequirementAndBondsAreCheckedLikeNuts(InventoryGroupTypes group, InventoryItemTypes type, int rank, int bonds, string locked, string dialog, int quantity)
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			SaveData.SetPlayerRank(rank);
			// 99999 nuts rule out a nut shortage, and the last check shows that a purchase paid in
			// bonds never takes nuts.
			SaveData.SetTotalNuts(99999);
			SaveData.SetTotalHardCurrency(bonds);
		});
		s.Menus.Click(s.Category(group));
		Pick(s, type);
		StoreFocusItem focus = s.Page.storeFocusItem;
		Assert.Equal(locked != null, focus.lockedMessage.gameObject.activeSelf);
		Assert.Equal(locked == null, focus.buyBtn.gameObject.activeSelf);
		if (locked != null)
		{
			Assert.Equal(locked, focus.lockedMessage.text);
		}
		else
		{
			s.Menus.Click(focus.buyBtn);
			if (dialog != null)
			{
				WaitForDialog(dialog);
			}
			// bonds - quantity * 5: 4 - 0 = 4 after the failure, and 5 - 5 = 0 after the purchase.
			Assert.Equal(bonds - quantity * 5, PlayerStats.Instance.TotalHardCurrency);
			Assert.True(focus.buyBtn.gameObject.activeSelf, "a consumable can be bought again");
		}
		Assert.Equal(quantity, Item(type).Quantity);
		Assert.Equal(99999, PlayerStats.Instance.TotalNuts);
		Play.NoErrors();
	}

	/// <summary>
	/// Row one is the first visit after the first run, already paid: the dialog shows but pays
	/// nothing. Row two has two playthroughs and row three is marked complete; neither shows the
	/// tutorial. The nuts stay 0 in every row.
	/// </summary>
	[Theory]
	[InlineData(1, false, true, true)]
	[InlineData(2, false, false, false)]
	[InlineData(1, true, false, false)]
	public void TheStoreTutorialShowsOnlyOnTheFirstVisitAfterTheFirstRunAndPaysOnce(int playthroughs, bool done, bool paid, bool shown)
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			CollectedToday();
			for (int i = 0; i < playthroughs; i++)
			{
				SaveData.IncPlaythroughCount();
			}
			if (done)
			{
				SaveData.SetIsCrateWeaponTutorialComplete();
			}
			if (paid)
			{
				SaveData.SetHasSpentNutsInTutorial();
			}
		});
		// Waits 0.3 seconds so a tutorial dialog has time to appear before the check.
		Play.Seconds(0.3f);
		Assert.Equal(shown, Dialog() != null && Dialog().gameObject.activeSelf);
		if (shown)
		{
			Answer(s, WaitForDialog("WELCOME TO THE STORE"));
		}
		Assert.Equal(0, PlayerStats.Instance.TotalNuts);
		Play.NoErrors();
	}

	/// <summary>
	/// Rank 9 plus 4500 XP reaches rank 10, and rank 1 plus 500 XP reaches rank 2 with M16_1
	/// already owned. Neither rank-up may show an alert.
	/// </summary>
	[Theory]
	[InlineData(9, 4500, null)]
	[InlineData(1, 500, "M16_1")]
	public void RankUpAlertsSkipMarkTwoPowerWeaponsGearAndWeaponsAlreadyOwned(int rank, int xp, string owned)
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			CollectedToday();
			SaveData.IncPlaythroughCount();
			SaveData.SetPlayerRank(rank);
			if (owned != null)
			{
				Item(InventoryItem.GetTypeFromString(owned)).Earn(5);
				Item(InventoryItem.GetTypeFromString(owned)).Activate();
			}
			GameStats run = new GameObject("GameStats").AddComponent<GameStats>();
			run.Init();
			run.AddKillXP(xp);
			run.StatsComplete = true;
		});
		s.Menus.Click(s.Menus.StatsPage.skipStatsFanfareBtn);
		Assert.True(Play.Until(() => s.Menus.StatsPage.continueBtn.gameObject.activeSelf, 10f));
		Assert.Equal(rank + 1, PlayerStats.Instance.PlayerRank);
		s.Menus.Click(s.Menus.StatsPage.continueBtn);
		// Waits up to 2 seconds for the store page, then half a second more in case an alert
		// comes.
		Assert.True(Play.Until(() => s.Menus.PrimaryMenu.currPage == PrimaryMenu.PageTypes.Store, 2f));
		Play.Seconds(0.5f);
		Assert.Null(Dialog());
		Play.NoErrors();
	}

	[Fact]
	public void BillingIsAskedOnlyForBondPacksAndTheDonationAndAFailureOfflineTakesTheBankOffline()
	{
		StoreScene s = StoreScene.Enter(() =>
		{
			SaveData.SetTotalHardCurrency(9);
			ListBondPacks();
		});
		// The startup query names only the five bond packs and the donation, never the nut packs.
		Assert.Contains("GoogleIAB: queryInventory [" + string.Join(", ", Enumerable.Range(1, 5).Select(i => Sku + "bondspurchase" + i)) + ", " + Sku + "donation]", GoogleIAB.calls);
		s.Menus.Click(s.Menus.RankCurrencyDisplay.openBankBtn);
		PurchaseBtn[] rows = s.Page.bankView.purchaseBtns;

		GoogleIAB.calls.Clear();
		// 9 bonds are short of the first nut pack's 10. The purchase fails with no billing call,
		// and neither bonds nor nuts change.
		s.Menus.Click(rows[0].menuBtn);
		Answer(s, WaitForDialog("PURCHASE FAILED"));
		Assert.Equal(9, PlayerStats.Instance.TotalHardCurrency);
		Assert.Equal(0, PlayerStats.Instance.TotalNuts);
		Assert.Empty(GoogleIAB.calls);

		// Offline, a bond pack purchase fails and takes the whole bank offline: every row reads
		// OFFLINE and is disabled.
		Application.internetReachability = NetworkReachability.NotReachable;
		s.Menus.Click(rows[6].menuBtn);
		WaitForDialog("PURCHASE FAILED");
		Assert.All(rows, r => Assert.Equal("OFFLINE", r.costTextMesh.text));
		Assert.All(rows, r => Assert.False(r.menuBtn.enabled));
		Assert.Equal(9, PlayerStats.Instance.TotalHardCurrency);
		Play.NoErrors();
	}
}
