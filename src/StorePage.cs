/*
 * Runs the in-menu store. Category buttons open a list view filled from the global inventory
 * group, and a row click shows that item in the focus panel and previews it on the menu character.
 * The focus panel's buy and toggle events then run purchases and gear activation. Sub-views are
 * shown and hidden by moving them between their captured local X and an off-screen X. Dialog
 * answers arrive through OnSelection handlers that remove themselves through the dialogBox field,
 * so that field must still hold the dialog the handler was attached to. A first-run tutorial and
 * queued rank-unlock alerts run when the page opens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StorePage : MenuPage {
	/// <summary>
	/// Rental length in hours; here it only replaces the [0] token in the gear tutorial text.
	/// </summary>
	public const int GEAR_RENTAL_TIME_IN_HOURS = 24;
	
	public ListController listController;
	public MenuButton[] listSelectionBtns;
	public GameObject primaryView;
	public GameObject listView;
	public BankView bankView;
	public ThankYou thankYouView;
	public CategoryTopBar categoryTopBar;
	public StoreFocusItem storeFocusItem;
	public Camera menuCamera;
	public Leaderboards leaderboardView;
	public PlayerCharacter playerCharacter;
	public ActiveGearTimeRemaining activeGearTimeRemaining;
	
	/// <summary>
	/// Every hidden sub-view is parked at this X. The OriginalLocalX fields below hold where each
	/// view returns to when shown.
	/// </summary>
	float offScreenX = -1000f;
	float categoryTopBarOriginalLocalX;
	float storeFocusItemOriginalLocalX;
	float listViewOriginalLocalX;
	
	bool isGearTutorialComplete = false;
	
	DialogBox tutorialDialogBox, dialogBox;
	DialogBox tutorialDialogBoxRight;
	DialogBoxRight dialogBoxRight;
	
	/// <summary>
	/// Snapshot of equipped gear indexed by PlayerCharacter.AttachTypes, since slot i is cast to
	/// that enum. SetupDefaultGear rebuilds it and RevertToDefaultGear reapplies it after a preview
	/// has replaced the character's gear.
	/// </summary>
	InventoryItem[] defaultEquipment = new InventoryItem[3];
	/// <summary>
	/// Gear purchase waiting on the deactivate-existing-gear dialog;
	/// DeactivateExistingGearDialogSelection reads it back when the answer arrives.
	/// </summary>
	InventoryItem inProgressPurchaseInventoryItem;
	
	/// <summary>
	/// FlagItemUnlocks fills this list, and BeginUnlockedItemsAlert drains it one item per dialog
	/// when the page next opens.
	/// </summary>
	private List<InventoryItem> newlyUnlockedItems = new List<InventoryItem>();
	
	void Start () {
		// Home positions must be read before the views are moved off screen below; otherwise the
		// off-screen X would be recorded as home.
		categoryTopBarOriginalLocalX = categoryTopBar.transform.localPosition.x;
		storeFocusItemOriginalLocalX = storeFocusItem.transform.localPosition.x;
		primaryView.transform.SetLocalPositionX(0f);
		listViewOriginalLocalX = listView.transform.localPosition.x;
		listView.transform.SetLocalPositionX(offScreenX);
		bankView.transform.SetLocalPositionX(offScreenX);
		thankYouView.transform.SetLocalPositionX(offScreenX);
		leaderboardView.transform.SetLocalPositionX(offScreenX);
		categoryTopBar.transform.SetLocalPositionX(offScreenX);
		storeFocusItem.transform.SetLocalPositionX(offScreenX);
		
		WeaponManager.Instance.Empty();
		
		// Cached copy of the saved flag. When the gear tutorial is shown, OpenListView sets both
		// the save flag and this field.
		isGearTutorialComplete = SaveData.GetIsGearTutorialComplete();
		
	}
	
	/// <summary>
	/// Every subscription here has a matching removal in OnDisable, so handlers do not fire while
	/// the page is disabled or get attached twice when it is re-enabled.
	/// </summary>
	void OnEnable () {
		foreach(MenuButton menuBtn in listSelectionBtns) {
			menuBtn.OnClickedMenuButton += ListSelected;
		}		
	
		categoryTopBar.backBtn.OnClicked += CloseListView;
		listController.OnListItemClickedListController += ListItemClicked;
		storeFocusItem.OnBuyItemSelected += BuyItem;
		storeFocusItem.OnItemToggleActivated += ItemToggleActivated;
		activeGearTimeRemaining.OnGearTimeExpired += ActiveGearExpired;
	}
	
	void OnDisable () {
		foreach(MenuButton menuBtn in listSelectionBtns) {
			menuBtn.OnClickedMenuButton -= ListSelected;
		}		
	
		categoryTopBar.backBtn.OnClicked -= CloseListView;
		listController.OnListItemClickedListController -= ListItemClicked;
		storeFocusItem.OnBuyItemSelected -= BuyItem;
		storeFocusItem.OnItemToggleActivated -= ItemToggleActivated;
		activeGearTimeRemaining.OnGearTimeExpired -= ActiveGearExpired;
	}
	
	public override float OpenPage () {
		// On the first playthrough, while the crate-weapon tutorial is not done, the tutorial runs
		// and any queued unlocks are discarded. Otherwise queued unlocks are shown one dialog at a
		// time.
		if(SaveData.GetPlaythroughCount() == 1 && !SaveData.GetIsCrateWeaponTutorialComplete()) {
			InitTutorial1();			
			newlyUnlockedItems.Clear();
		} else if(newlyUnlockedItems != null && newlyUnlockedItems.Count > 0) {
			BeginUnlockedItemsAlert();
		}
		return base.OpenPage();
	}
	
	void ListSelected(MenuButton menuBtn) {
		OpenListView(menuBtn.GetComponent<StoreListSelectionBtn>().type);
	}
	
	/// <summary>
	/// Opens one category. Bank, ThankYou and Leaderboards slide in their own view and hide the
	/// gear timer, and ThankYou and Leaderboards also hide the title and home button. Every other
	/// type fills the list from its inventory group and auto-clicks a row, so the focus panel and
	/// preview have an item.
	/// </summary>
	void OpenListView(InventoryGroupTypes type) {
		Dictionary<string, string> localyticsAttr = new Dictionary<string, string>();
        localyticsAttr.Add("Category opened", type.ToString());
        LocalyticsManager.OpenedStorePageEvent(localyticsAttr);
		
	
		// Null-checked before the list is filled below.
		InventoryGroup group = GlobalStorage.Instance.InventoryMaster.GetGroupByType(type);
		
		categoryTopBar.SetTitle(LocalizationManager.GetText(type.ToString(), type.ToString()+"_Title").ToUpper());
		categoryTopBar.transform.SetLocalPositionX(categoryTopBarOriginalLocalX);
		
		// TYPES ///////////////////////////////////////
		
		if(type == InventoryGroupTypes.Bank) {
			bankView.transform.SetLocalPositionX(0f);
			bankView.Init();
			activeGearTimeRemaining.HideIfActive();
			
		} else if(type == InventoryGroupTypes.ThankYou) {
			thankYouView.transform.SetLocalPositionX(0f);	
			categoryTopBar.HideTitle();
			PrimaryMenu.homeBtn.gameObject.SetActive(false);
			thankYouView.Init();
			activeGearTimeRemaining.HideIfActive();
			
		} else if(type == InventoryGroupTypes.Leaderboards) {
			leaderboardView.transform.SetLocalPositionX(0f);	
			categoryTopBar.HideTitle();
			PrimaryMenu.homeBtn.gameObject.SetActive(false);
			leaderboardView.Init();
			activeGearTimeRemaining.HideIfActive();
			
		} else {
			activeGearTimeRemaining.ShowIfActive();
			
			if(group != null) {
				if(type == InventoryGroupTypes.Gear) {
					group.GetSelectedInventoryItem();
				}
			
				// Boxed to object because the list controller takes a List<object>. ToList builds
				// a new list, so pruning leaves the group's own Items untouched.
				List<object> itemList = group.Items.Cast<object>().ToList();
				// We need to prune out InventoryItems that don't have IsStoreEnabled set TRUE
				for(int i=0; i<itemList.Count; ++i) {
					if(!((InventoryItem)itemList[i]).IsStoreEnabled) {
						itemList.RemoveAt(i);
						// Stepping i back rechecks the slot the next item shifted into. With
						// [disabled, disabled, enabled], both disabled items are removed at index
						// 0 and only the enabled one is left.
						--i;
					}
				}
				listController.PopulateListItems(itemList);
			}
				
			listView.transform.SetLocalPositionX(listViewOriginalLocalX);
		}
		
		primaryView.transform.SetLocalPositionX(offScreenX);
		
		//////////////////////////////////////////////
		
		
		if(listController.ListItems != null && listController.ListItems.Count > 0) {
			
			// Gear prefers the row of the selected gear item, the weapon groups prefer the first
			// unpurchased row, and every other type takes the first row.
			MenuButton listMenuButtonSelected = null;
			
			if(type == InventoryGroupTypes.Gear) {
				InventoryItem selectedGear = group.GetSelectedInventoryItem();	
				if(selectedGear != null) {
					listMenuButtonSelected = GetListMenuButtonOfInventoryType(group.GetSelectedInventoryItem().Type);
					if(listMenuButtonSelected != null) {
						listMenuButtonSelected.SimulateClick();
					}
				}
				if(listMenuButtonSelected == null) {
					listController.ListItems[0].menuBtn.SimulateClick();	
				}
			} else if(type == InventoryGroupTypes.PowerWeapons || type == InventoryGroupTypes.PrimaryWeapons) {
				
				// With quantities [1, 0, 0] this picks the second row; when every item is owned it
				// picks the last row.
				listMenuButtonSelected = GetListMenuButtonFirstNotPurchased();
				if(listMenuButtonSelected != null) {
					listMenuButtonSelected.SimulateClick();	
				} else {
					listController.ListItems[0].menuBtn.SimulateClick();	
				}
			} else {
				listController.ListItems[0].menuBtn.SimulateClick();	
			}
		}
		
		// SPECIFIC FIRST TIME LOGIC ////////////////////
		
		if(type == InventoryGroupTypes.Gear && !isGearTutorialComplete) {
			// Shown only on the first Gear visit. The save flag and the cached field are both set,
			// so the dialog does not come back in this session or a later one.
			DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-GearTutorialTitle").ToUpper(),
				LocalizationManager.GetText("General-GearTutorialDescription").Replace("[0]", "" + GEAR_RENTAL_TIME_IN_HOURS).ToUpper(),
				LocalizationManager.GetText("General-OkBtn").ToUpper()
			);
			
			SaveData.SetIsGearTutorialComplete();
			isGearTutorialComplete = true;
		}
	}
	
	/// <summary>
	/// Empties the list (so the bank, thank-you and leaderboard views select no stale row), returns to
	/// the primary view, parks every sub-view off screen and restores the character to its equipped
	/// gear with no preview weapon.
	/// </summary>
	void CloseListView() {
		listController.PopulateListItems(new List<object>());
		
		primaryView.transform.SetLocalPositionX(0f);
		listView.transform.SetLocalPositionX(offScreenX);
		storeFocusItem.transform.SetLocalPositionX(offScreenX);
		bankView.transform.SetLocalPositionX(offScreenX);
		thankYouView.transform.SetLocalPositionX(offScreenX);
		leaderboardView.transform.SetLocalPositionX(offScreenX);
		categoryTopBar.transform.SetLocalPositionX(offScreenX);
		
		categoryTopBar.ShowTitle();
		PrimaryMenu.homeBtn.gameObject.SetActive(true);
		
		// Disable animated weapon
		RevertToDefaultGear();
		RemoveWeaponIfEquipped();
		activeGearTimeRemaining.ShowIfActive();
	}
	
	/// <summary>
	/// A null selection hides the focus panel; otherwise the panel shows the row's item and the
	/// character previews it. Gear replaces all worn gear with the previewed item. Weapons release
	/// the previous preview weapon first, then attach a new one fetched by the item type's name.
	/// </summary>
	void ListItemClicked(ListController controller) {
		if(controller.CurrSelectedListItem == null) {
			storeFocusItem.transform.SetLocalPositionX(offScreenX);
		} else {
			storeFocusItem.transform.SetLocalPositionX(storeFocusItemOriginalLocalX);	
			StoreListItemController storeListItemController = controller.GetListItemControllerFromMenuButton(controller.CurrSelectedListItem) as StoreListItemController;
			
			if(storeListItemController != null) {
				storeFocusItem.UpdateInventoryItem(storeListItemController.InventoryItem, storeListItemController);
				
				if(storeListItemController.InventoryItem.GroupType == InventoryGroupTypes.Gear) {
					RemoveAllGear();
					
					PlayNewIdleAnimation(null, false, false );				
					
					playerCharacter.EquipGear(storeListItemController.InventoryItem);																		
						
				} else if(storeListItemController.InventoryItem.GroupType == InventoryGroupTypes.PowerWeapons) {
					RemoveWeaponIfEquipped();
					
					Weapon weapon = WeaponManager.Instance.GetAnySecondaryWeaponWithoutInit(storeListItemController.InventoryItem.Type.ToString());
					
					// These flags only matter inside the branch PlayNewIdleAnimation picks from
					// weapon.isTwoHanded. RPG_1, RPG_2 and SMG_2 select a variant of the
					// one-handed idle, and Cannon_1 and Cannon_2 select a variant of the
					// two-handed idle.
					bool isRPGOrSMGMK2 = false;
					if(storeListItemController.InventoryItem.Type == InventoryItemTypes.RPG_1 || storeListItemController.InventoryItem.Type == InventoryItemTypes.RPG_2 ||  storeListItemController.InventoryItem.Type == InventoryItemTypes.SMG_2 ) {
						isRPGOrSMGMK2 = true;
					}
					
					bool isCannon = false;
					if(storeListItemController.InventoryItem.Type == InventoryItemTypes.Cannon_1 || storeListItemController.InventoryItem.Type == InventoryItemTypes.Cannon_2 ) {
						isCannon = true;
					}
					
					PlayNewIdleAnimation(weapon, isRPGOrSMGMK2, isCannon );
					
					playerCharacter.AttachWeapon(weapon, true);	
				} else if(storeListItemController.InventoryItem.GroupType == InventoryGroupTypes.PrimaryWeapons) {
					RemoveWeaponIfEquipped();
					
					Weapon weapon = WeaponManager.Instance.GetAnyPrimaryWeaponWithoutInit(storeListItemController.InventoryItem.Type.ToString());	
										
					PlayNewIdleAnimation(weapon, false, false );
					
					playerCharacter.AttachWeapon(weapon, true);	
				}
			}
		}
	}
	
	void PlayNewIdleAnimation( Weapon weapon, bool isRPGOrSMGMK2, bool isCannon) {
		
		// Uses Unity's object truth test, so a null or destroyed weapon falls back to the regular
		// idle.
		if(weapon) {
			if(weapon.isTwoHanded) {
				PrimaryMenu.menuPlayer.PlayTwoHandedIdle(isCannon);
			} else {
				
				PrimaryMenu.menuPlayer.PlayOneHandedIdle(isRPGOrSMGMK2);
			}
		} else {
			
			PrimaryMenu.menuPlayer.PlayRegularIdle();
		}
	}
	
	/// <summary>
	/// Gear bought while another gear is active is deferred to a confirmation dialog, which
	/// re-enters this method on OK. On success the unlock or activation is applied, the list is
	/// refreshed and the selected row is clicked again. On failure a currency dialog offers the
	/// bank.
	/// </summary>
	void BuyItem(InventoryItem invItem) {
		bool purchaseSuccessful = false;
		
		bool isEverythingOkToPurchase = true;
		// check if user is trying to buy gear while other gear is currently active
		if(invItem.GroupType == InventoryGroupTypes.Gear) {
			InventoryItem currentlyActiveItem = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear).GetSelectedInventoryItem();	
			
			if(currentlyActiveItem != null) {
				isEverythingOkToPurchase = false;
				NotifyOfDeactivatingExistingGear(invItem, currentlyActiveItem);
			}
		}
		
		if(isEverythingOkToPurchase) {
			// Any false result from Purchase leads to the not-enough-currency dialog, soft or hard
			// depending on the item's currency.
			purchaseSuccessful = invItem.Purchase();	
			
			if(purchaseSuccessful) {
				AudioManager.Instance.Play(MenuSounds.Instance.purchasedItem);
				SetupDefaultGear();
				
				if(invItem.GroupType == InventoryGroupTypes.PrimaryWeapons) {
					// Weapons are unlocked in the weapon manager by the item type's name, the same
					// string used to fetch preview weapons.
					WeaponManager.Instance.UnlockPrimaryWeapon(invItem.Type.ToString());
				} else if(invItem.GroupType == InventoryGroupTypes.PowerWeapons) {
					WeaponManager.Instance.UnlockSecondaryWeapon(invItem.Type.ToString());
				} else if(invItem.GroupType == InventoryGroupTypes.Gear) {
					// Activating the new gear and then deactivating every other activated gear
					// leaves only this item active. The timer display then follows it.
					invItem.Activate();
					
					DisableAllOtherGear(invItem);	
					
					activeGearTimeRemaining.SetActiveGear(invItem);
				}
				
				
				storeFocusItem.UpdateInfo(false);
				
				// reinit EVERYTHING
				MenuButton menuBtnSelected = listController.CurrSelectedListItem;
				listController.RefreshAllListItems();
				listController.GetListItemControllerFromMenuButton(menuBtnSelected).ButtonClicked();
				
			} else {
				// A failed purchase also hides the tutorial's continue-shopping prompt if it is
				// showing.
				RemoveAdditionalPurchasesPrompt();
				
				if(invItem.CurrencyIsSoft) {
					dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-NotEnoughNuts").ToUpper(),
						LocalizationManager.GetText("General-BuyMoreNuts").ToUpper(),
						LocalizationManager.GetText("General-OkBtn").ToUpper(),
						LocalizationManager.GetText("General-CancelBtn").ToUpper()
					);
				} else {
					dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("Bank-NotEnoughHardCurrency").ToUpper(),
						LocalizationManager.GetText("Bank-BuyHardCurrency").ToUpper(),
						LocalizationManager.GetText("General-OkBtn").ToUpper(),
						LocalizationManager.GetText("General-CancelBtn").ToUpper()
					);
				}
				
				// Choosing OK opens the bank. The handler removes itself on either answer.
				dialogBox.OnSelection += BuyMoreNutsDialogSelection;
			}
		}
	}
	
	void NotifyOfDeactivatingExistingGear(InventoryItem gearForPurchase, InventoryItem currActiveGear) {
		// Kept in a field because the dialog answer arrives later, in a callback that carries only
		// a bool.
		inProgressPurchaseInventoryItem = gearForPurchase;
		dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-DeactivatingExistingGearByRentingNewGearTitle").ToUpper(),
			LocalizationManager.GetText("General-DeactivatingExistingGearByRentingNewGearDescription").ToUpper(),
			LocalizationManager.GetText("General-OkBtn").ToUpper(),
			LocalizationManager.GetText("General-CancelBtn").ToUpper()
		);
		
		dialogBox.OnSelection += DeactivateExistingGearDialogSelection;
	}
	
	void ItemToggleActivated(InventoryItem invItem) {
		if(invItem.GroupType == InventoryGroupTypes.Gear) {
			AudioManager.Instance.Play(MenuSounds.Instance.equipItem);
			SetupDefaultGear();	
			RevertToDefaultGear();
			
			// reinit EVERYTHING
			MenuButton menuBtnSelected = listController.CurrSelectedListItem;
			listController.RefreshAllListItems();
			listController.GetListItemControllerFromMenuButton(menuBtnSelected).ButtonClicked();
			
			activeGearTimeRemaining.SetActiveGear(invItem);
		}
	}
	
	/// <summary>
	/// Compares by reference, so only the exact selectedGear instance stays active; passing null
	/// deactivates every gear item.
	/// </summary>
	void DisableAllOtherGear(InventoryItem selectedGear) {
		InventoryGroup gearGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear);	
		
		foreach(InventoryItem curInvItem in gearGroup.Items) {
			if(curInvItem.Activated && curInvItem != selectedGear) {
				curInvItem.Deactivate();
			}
		}
	}
	
	void BuyMoreNutsDialogSelection(bool buyMoreNuts) {
		dialogBox.OnSelection -= BuyMoreNutsDialogSelection;
		
		if(buyMoreNuts) {
			Debug.Log("buyMoreNuts "+Time.time);
			OpenBank();
		}
	}
	
	/// <summary>
	/// Runs once per prompt; on cancel the pending item stays set and the next gear purchase prompt
	/// replaces it. A purchase that fails gives the active gear back.
	/// </summary>
	void DeactivateExistingGearDialogSelection(bool proceedWithPurchase) {
		dialogBox.OnSelection -= DeactivateExistingGearDialogSelection;
		if(proceedWithPurchase) {
			InventoryItem currentlyActiveItem = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear).GetSelectedInventoryItem();
			// The previously active item is read before DisableAllOtherGear turns it off, because
			// it is the item reactivated afterwards.
			DisableAllOtherGear(inProgressPurchaseInventoryItem);
			BuyItem(inProgressPurchaseInventoryItem);
			if(!inProgressPurchaseInventoryItem.Activated) {
				currentlyActiveItem.Activate();
			}
			inProgressPurchaseInventoryItem = null;
		}
	}
	
	/// <summary>
	/// Each of these calls CloseListView before opening the special category, so the previous
	/// category's views are parked off screen first.
	/// </summary>
	public void OpenBank() {
		CloseListView();
		OpenListView(InventoryGroupTypes.Bank);
	}
	
	public void OpenThankYou() {
		CloseListView();
		OpenListView(InventoryGroupTypes.ThankYou);
	}
	
	public void OpenLeaderboards() {
		CloseListView();
		OpenListView (InventoryGroupTypes.Leaderboards);
	}
	
	/// <summary>
	/// Rebuilds the snapshot from the activated flags of the Gear group. SlideKick goes to slot 2,
	/// the other listed types go to slot 0, and any other type only logs a warning. Slot 1 is never
	/// filled here, and if several slot-0 items are active, the last one in group order wins.
	/// </summary>
	public void SetupDefaultGear() {
		for(int i=0; i<defaultEquipment.Length; ++i) {
			defaultEquipment[i] = null;
		}
		
		InventoryGroup group = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear);
		
		foreach(InventoryItem gear in group.Items) {
			if(gear.Activated) {
				if(gear.Type == InventoryItemTypes.SlideKick) {
					defaultEquipment[2] = gear;
				} else if(gear.Type == InventoryItemTypes.GroundPound) {
					defaultEquipment[0] = gear;					
				} else if(gear.Type == InventoryItemTypes.Diamonds) {
					defaultEquipment[0] = gear;
				} else if(gear.Type == InventoryItemTypes.RankBoost) {
					defaultEquipment[0] = gear;
				} else if(gear.Type == InventoryItemTypes.Magnetic) {
					defaultEquipment[0] = gear;
				} else if(gear.Type == InventoryItemTypes.MajorTom) {
					defaultEquipment[0] = gear;
				} else if(gear.Type == InventoryItemTypes.Hermes) {
					defaultEquipment[0] = gear;
				} else {
					Debug.LogWarning("Missing Logic for Gear Type:" + gear.Type);
				}
			}
		}		
	}
	
	/// <summary>
	/// Slots with no default are unloaded, so a previewed item in that slot does not stay on the
	/// character.
	/// </summary>
	public void RevertToDefaultGear() {
		for(int i=0; i<defaultEquipment.Length; ++i) {
			if(defaultEquipment[i] != null) {
				playerCharacter.EquipGear(defaultEquipment[i]);				
			} else {
				playerCharacter.UnloadGear((PlayerCharacter.AttachTypes)i);
			}
		}
	}
	
	/// <summary>
	/// Clears every slot the snapshot covers, whether or not that slot has a default.
	/// </summary>
	public void RemoveAllGear() {
		for(int i=0; i<defaultEquipment.Length; ++i) {
			playerCharacter.UnloadGear((PlayerCharacter.AttachTypes)i);
		}
	}
	
	/// <summary>
	/// Returns the preview weapon to the weapon manager and clears the reference, so a second call
	/// releases nothing. The regular idle plays even when no weapon was attached.
	/// </summary>
	void RemoveWeaponIfEquipped() {
		if(playerCharacter.LastAttachedWeapon != null) {
			WeaponManager.Instance.ReleaseWeaponWithoutInit(playerCharacter.LastAttachedWeapon);
			playerCharacter.LastAttachedWeapon = null;
		}
		
		PlayNewIdleAnimation(null, false, false );

	}
	
	// Starter Tutorial ////////////////////////
	void InitTutorial1() {
		// First step of the crate-weapon tutorial. Each step attaches the next step's handler, and
		// each handler removes itself when it runs.
		tutorialDialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("Tutorials-WelcomeStore").ToUpper(),
			LocalizationManager.GetText("Tutorials-FirstExtraMoney").ToUpper(),
			LocalizationManager.GetText("General-OkBtn").ToUpper()	);
		tutorialDialogBox.OnSelection += Tutorial1Step1Complete;
	}

	void Tutorial1Step1Complete(bool selection) {
		if(!SaveData.GetHasSpentNutsInTutorial()) {
			// Grants twice the SMG_1 price once per save, guarded by the saved flag; this covers
			// the SMG_1 purchase the tutorial leads to.
			PlayerStats.Instance.IncTotalNuts((int)GlobalStorage.Instance.InventoryMaster.GetItemByType(InventoryItemTypes.SMG_1).Price*2, false);
			SaveData.SetHasSpentNutsInTutorial();
		}
		
		tutorialDialogBox.OnSelection -= Tutorial1Step1Complete;
		tutorialDialogBox = null;
		// While only the background is up, the Power weapons button is moved to z -8 and becomes
		// the trigger for step 2. Step 2 sets its z back to 0.
		DialogSystem.Instance.EnableBackgroundOnly();
		
		// move the power weapons btn forward in Z
		foreach(MenuButton menuBtn in listSelectionBtns) {
			if(menuBtn.GetComponent<StoreListSelectionBtn>().type == InventoryGroupTypes.PowerWeapons) {
				menuBtn.transform.SetLocalPositionZ(-8f);	
				menuBtn.OnClickedMenuButton += Tutorial1Step2Complete;
				break;
			}	
		}
		
		tutorialDialogBoxRight = DialogSystem.Instance.DisplayDialogRight(LocalizationManager.GetText("Tutorials-SelectACategoryTitle").ToUpper(),
			LocalizationManager.GetText("Tutorials-SelectACategoryDesc").ToUpper()
		);	
	}
		
	void Tutorial1Step2Complete(MenuButton menuBtn) {
		menuBtn.OnClickedMenuButton -= Tutorial1Step2Complete;
		
		menuBtn.transform.SetLocalPositionZ(0f);
		
		tutorialDialogBoxRight = DialogSystem.Instance.DisplayDialogRight(LocalizationManager.GetText("Tutorials-BuyTheSMGTitle").ToUpper(),
			LocalizationManager.GetText("Tutorials-BuyTheSMGDesc").ToUpper()
		);
		
		// Wait a frame for the list to be populated
		StartCoroutine(WaitFrameAndInitTutorial1Step3());
	}
	
	IEnumerator WaitFrameAndInitTutorial1Step3() {
		yield return null;
			
		// Expects the SMG_1 row to exist once the list is populated. That row's parent and the
		// focus panel are raised to z -8 until step 4.
		MenuButton firstCrateWeaponToPurchaseMenuButton = GetListMenuButtonOfInventoryType(InventoryItemTypes.SMG_1);
		firstCrateWeaponToPurchaseMenuButton.SimulateClick();
		firstCrateWeaponToPurchaseMenuButton.transform.parent.SetLocalPositionZ(-8f);
		storeFocusItem.transform.SetLocalPositionZ(-8f);
		
		storeFocusItem.buyBtn.OnClickedMenuButton += Tutorial1Step4Complete;
	}
	
	/// <summary>
	/// Runs on the buy button's click. It restores the z positions raised in step 3 and marks the
	/// tutorial complete, so OpenPage no longer starts it.
	/// </summary>
	void Tutorial1Step4Complete(MenuButton menuBtn) {
		GetListMenuButtonOfInventoryType(InventoryItemTypes.SMG_1).transform.parent.SetLocalPositionZ(0f);
		storeFocusItem.transform.SetLocalPositionZ(0f);
		storeFocusItem.buyBtn.OnClickedMenuButton -= Tutorial1Step4Complete;
		
		tutorialDialogBoxRight.gameObject.SetActive(false);
		
		SaveData.SetIsCrateWeaponTutorialComplete();
		
		tutorialDialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("Tutorials-PurchaseComplete").ToUpper(),
			LocalizationManager.GetText("Tutorials-CrateWeaponUseDescription").ToUpper(),
			LocalizationManager.GetText("General-OkBtn").ToUpper()	);
		print("ding!");
		tutorialDialogBox.OnSelection += PromptAdditionalPurchases;
	}
	
	void PromptAdditionalPurchases(bool selection) {
		tutorialDialogBox.OnSelection -= PromptAdditionalPurchases;		
		print("Buy more things!");
		
		// Re-enables the right-side dialog object hidden in step 4 before reusing it for the
		// continue-shopping hint. The back button or a failed purchase removes that hint.
		tutorialDialogBoxRight.gameObject.SetActive(true);
		tutorialDialogBoxRight = DialogSystem.Instance.DisplayDialogRight(LocalizationManager.GetText("Tutorials-ContinueShoppingTitle").ToUpper(),
			LocalizationManager.GetText("Tutorials-ContinueShoppingDesc").ToUpper(), false);
		
		categoryTopBar.backBtn.OnClicked += RemoveAdditionalPurchasesPrompt;
	}
	
	void RemoveAdditionalPurchasesPrompt() {
		if(tutorialDialogBoxRight != null) {
			tutorialDialogBoxRight.gameObject.SetActive(false);
		}
		// Removing a handler that is not attached has no effect, so BuyItem can call this whether
		// or not the prompt was shown.
		categoryTopBar.backBtn.OnClicked -= RemoveAdditionalPurchasesPrompt;
	}
	
	/// <summary>
	/// Linear scan that returns the first row whose data is an InventoryItem of the given type, or
	/// null when none matches.
	/// </summary>
	MenuButton GetListMenuButtonOfInventoryType(InventoryItemTypes type) {
		InventoryItem invItem;
		MenuButton returnMenuBtn = null;
		foreach(ListItemController listItemController in listController.ListItems) {
			invItem = listItemController.DataObj as InventoryItem;
			if(invItem != null && invItem.Type == type) {
				returnMenuBtn = listItemController.menuBtn;
				break;
			}
		}
		
		return returnMenuBtn;
	}
	
	/// <summary>
	/// Returns the first row whose item has Quantity 0 or less, otherwise the last row. Only
	/// OpenListView's weapon branch calls it.
	/// </summary>
	MenuButton GetListMenuButtonFirstNotPurchased() {
		InventoryItem invItem;
		MenuButton returnMenuBtn = null;
		foreach(ListItemController listItemController in listController.ListItems) {
			invItem = listItemController.DataObj as InventoryItem;
			if(invItem.Quantity <= 0) {
				returnMenuBtn = listItemController.menuBtn;
				break;
			}
		}
		
		if(returnMenuBtn == null) {
			returnMenuBtn = listController.ListItems.Last().menuBtn;
		}
		
		return returnMenuBtn;
	}
	
	/**
	 * Gear Section
	 */
	
	void ActiveGearExpired(InventoryItem gearItem) {
		// do nothing right now
	}
	
	/// <summary>
	/// Asks every item in the Gear group to check its own expiry; nothing here acts on the result.
	/// </summary>
	public void CheckAllGearForExpired() {
		InventoryGroup gearGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear);	
		
		foreach(InventoryItem curInvItem in gearGroup.Items) {
			curInvItem.CheckIfExpired();
		}
	}
	
	/**
	 * Unlocked Items after Level Up
	 */ 
	
	void BeginUnlockedItemsAlert() {
		// Pops the first queued unlock and shows it. The next dialog is chained only while more
		// items remain, so the last dialog gets no handler. Needs a non-empty queue, which
		// OpenPage checks before calling.
		InventoryItem invItem = newlyUnlockedItems[0];
		newlyUnlockedItems.RemoveAt(0);
		
		// The group title lookup matches the category title in OpenListView. It fills [0] in the
		// dialog title, and the item's title fills [0] in the message.
		string invGroupTypeStr = LocalizationManager.GetText(invItem.GroupType.ToString(), invItem.GroupType.ToString()+"_Title");
		string receiveTitle = LocalizationManager.GetText("General-ItemUnlockTitle").Replace("[0]", invGroupTypeStr).ToUpper();
		string receiveDesc = LocalizationManager.GetText("General-ItemUnlockedMessage").Replace("[0]", invItem.Title).ToUpper();
		dialogBox = DialogSystem.Instance.DisplayDialog(receiveTitle, receiveDesc, LocalizationManager.GetText("General-OkBtn").ToUpper(), 1.3f);
		
		if(newlyUnlockedItems.Count > 0) {
			dialogBox.OnSelection += UnlockedItemsDialogComplete;
		}
	}
	
	void UnlockedItemsDialogComplete(bool result) {
		dialogBox.OnSelection -= UnlockedItemsDialogComplete;
		
		BeginUnlockedItemsAlert();
	}
	
	/// <summary>
	/// Queues unlocks for ranks prevRank+1 through newRank: 3 to 5 checks ranks 4 and 5, and equal
	/// ranks queue nothing. Power weapons whose type name ends in _2, or that are already
	/// activated, are skipped; primary weapons are queued by rank alone. Within a rank, power
	/// weapons come before primary weapons.
	/// </summary>
	public void FlagItemUnlocks(int prevRank, int newRank) {
		Debug.Log("FlagItemUnlocks!!!");
		newlyUnlockedItems.Clear();
		
		InventoryMaster invMaster = GlobalStorage.Instance.InventoryMaster;
		InventoryGroup invGrpPrimW = invMaster.GetGroupByType(InventoryGroupTypes.PrimaryWeapons);
		InventoryGroup invGrpPowerW = invMaster.GetGroupByType(InventoryGroupTypes.PowerWeapons);
		
		
		for(int i = prevRank+1; i <= newRank; i++) {
			foreach(InventoryItem invItem in invGrpPowerW.Items) {	
				if(invItem.UnlockRank == i && !invItem.Type.ToString().EndsWith("_2") && !invItem.Activated) {
					newlyUnlockedItems.Add(invItem);
				}
			}
			foreach(InventoryItem primaryWeaponItem in invGrpPrimW.Items) {	
				if(primaryWeaponItem.UnlockRank == i) {
					newlyUnlockedItems.Add(primaryWeaponItem);
				}
			}
		}
	}
}
