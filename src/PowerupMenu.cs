/*
 * Drives the in-game powerup popup. Buying an item triggers its effect, and a failed purchase
 * opens a dialog whose OK slides in a mini bank. Handlers are hooked in OnEnable and unhooked in
 * OnDisable. The isOpen and isMiniBankOpen flags stop the menu closing while the bank is out. The
 * revive popup is hidden while a dialog is up and shown again afterwards if the default popup is
 * not active. Events report bank and dialog opening or closing, the dialog answer, and a bought
 * revive.
 */
using System;
using UnityEngine;

public class PowerupMenu : MonoBehaviour {
    public MenuButton closeBtn;
    public UIController uiController;
	
	public PowerupItemButton[] powerupBtns;
    public PowerupItemButton revivePowerupBtn;

    public event Action<bool> OnBankState;
    public event Action OnReviveActivated;
	public event Action<bool> OnDialogState;
	public event Action<bool> OnDialogResponse;
	
	public GameObject powerupPopupContainer;
	public GameObject revivePopupContainer;
	public tk2dTextMesh timeRemainingRevive;
	private string timeStr = string.Empty;
	
	public GameObject miniBankContainer;
	public MenuButton miniBankCloseBtn;
	public GameObject background;
	
	bool isOpen = false;
	bool isMiniBankOpen = false;
	
	public SpawnCrate spawnCrateLogic;
	public DaBeat daBeatLogic;
	public TopMiniCurrencyBar topMiniCurrencyBar;
	
	public BankView bankView;
	
	Vector3 miniBankClosedLocalPos;
	
	DialogBox dialogBox;
	
	public MenuButton debugBondsBtn;

	void Awake() {
		// Crate logic stays off until a crate-delivery purchase calls its Activate, which enables
		// it.
		spawnCrateLogic.enabled = false;
		
		// Stores the bank's closed position, which CloseMiniBank tweens back to; OpenMiniBank
		// keeps its y and z and moves x to 0.
		miniBankClosedLocalPos = miniBankContainer.transform.localPosition;
		
		powerupPopupContainer.SetActive( false );
		revivePopupContainer.SetActive( false );
		
		// Cached once; TimeUntilDeathComplete puts it in front of each countdown.
		timeStr = LocalizationManager.GetText("General-Time").ToUpper();


        if (!GlobalStorage.DISPLAY_DEVELOPMENT_UTILS && debugBondsBtn != null)
        {
            debugBondsBtn.gameObject.SetActive(false);
        }
    }

    void OnEnable() { 
        // Every item button and the currency bar are refreshed each time the menu is shown.
        Refresh();
		isOpen = true;
		isMiniBankOpen = false;
        closeBtn.OnClicked += ClosePopupMenu;
		miniBankCloseBtn.OnClicked += CloseMiniBank;
		bankView.OnCurrencyPurchase += CurrencyPurchaseComplete;
		foreach(PowerupItemButton powerBtn in powerupBtns) {
			powerBtn.OnPowerupBuyClicked += PowerupButtonClicked;
		}
		revivePowerupBtn.OnPowerupBuyClicked += PowerupButtonClicked;

        if (debugBondsBtn != null)
        {
            debugBondsBtn.OnClicked += DebugGiveExtraBonds;
        }
    }

    void OnDisable() { 
		isOpen = false;
		isMiniBankOpen = false;
        closeBtn.OnClicked -= ClosePopupMenu;
		miniBankCloseBtn.OnClicked -= CloseMiniBank;
		bankView.OnCurrencyPurchase -= CurrencyPurchaseComplete;
		foreach(PowerupItemButton powerBtn in powerupBtns) {
			powerBtn.OnPowerupBuyClicked -= PowerupButtonClicked;
		}
		revivePowerupBtn.OnPowerupBuyClicked -= PowerupButtonClicked;

        if (debugBondsBtn != null)
        {
            debugBondsBtn.OnClicked -= DebugGiveExtraBonds;
        }
    }

    public void ShowDefaultPopup() {
        background.SetActive( true );
        powerupPopupContainer.SetActive( true );
    }

    public void ShowRevivePopup() {
        background.SetActive( false );
        revivePopupContainer.SetActive( true );
    }
	
	public void TimeUntilDeathComplete(float timeLeft)
	{
		// Taking 0.2 s off makes the shown time run slightly ahead of the real deadline.
		float timeToAccountForDelayLag = 0.2f;
		timeLeft -= timeToAccountForDelayLag;
		
		//really bad way of doing this, but time.deltaTime reports a really large number of repeatedly seconds - even when game is unpaused
		if(revivePopupContainer.activeSelf) {
			if(timeLeft > 0) {
				//below is done so decimals don't collide with each other (the I2 localization plugin)
				int timeLeftInt = (int)timeLeft;
				// For 2.5 s this gives 2 and 50, shown as "<time>:2:50". For 2.0625 s the
				// hundredths are 6 and are not zero-padded, giving "<time>:2:6".
				int timeLeftHundredths = (int)((timeLeft - timeLeftInt) * 100);
				timeRemainingRevive.text = timeStr + ":" + timeLeftInt+ ":" + timeLeftHundredths;
				timeRemainingRevive.Commit();
			} else {
				// Once the adjusted time runs out, the revive offer is hidden.
				revivePopupContainer.SetActive (false );
			}
		}
	}

    public void ClosePopupMenu()
    {
		// Closing is refused while the mini bank is out or the menu is not enabled.
		if (isOpen && !isMiniBankOpen) 
		{
	        uiController.DeactivatePowerupMenu();
			powerupPopupContainer.SetActive (false );
			revivePopupContainer.SetActive (false );
		}
    }
	
	void OpenMiniBank() {
		if (!isMiniBankOpen)
		{
			bankView.Init();
			// Time-scale independent, so the slide still plays while the game is paused or slowed.
			Go.to(miniBankContainer.transform, 0.3f, 
		          new TweenConfig().localPosition(new Vector3(0f, miniBankClosedLocalPos.y, miniBankClosedLocalPos.z), false).setUpdateType(UpdateType.TimeScaleIndependentUpdate));
			isMiniBankOpen = true;
			if (OnBankState != null)
				OnBankState(true);
		}
	}
	
	void CloseMiniBank() {
		if (isMiniBankOpen)
		{
			Go.to(miniBankContainer.transform, 0.3f, 
		          new TweenConfig().localPosition(miniBankClosedLocalPos, false).setUpdateType(UpdateType.TimeScaleIndependentUpdate));
			isMiniBankOpen = false;
			// Refreshes the buttons and the currency bar, since a bank purchase may have changed
			// the balance.
			Refresh();
			
			if (OnBankState != null)
				OnBankState(false);
			
			// Brings back the revive popup when it was the one open, since a failed revive
			// purchase hid it.
			if ( !powerupPopupContainer.activeSelf ) {
				revivePopupContainer.SetActive( true );
			}
			
			IAPManager.Instance.UnbindService();
		}
	}

    void Refresh() {
		foreach(PowerupItemButton powerBtn in powerupBtns) {
			powerBtn.Refresh();
		}
		revivePowerupBtn.Refresh();
		topMiniCurrencyBar.Refresh();
    }

    void PowerupButtonClicked(PowerupItemButton powerupItemButton) {
        // Purchase returns true on success; only then does the item's effect run and the menu
        // close.
        if (powerupItemButton.InvItem.Purchase())
        {
            if (powerupItemButton.type == InventoryItemTypes.CrateDelivery)
            {
                spawnCrateLogic.Activate();
            }
            else if (powerupItemButton.type == InventoryItemTypes.DaBeat)
            {
                daBeatLogic.Activate();
            }
            else if (powerupItemButton.type == InventoryItemTypes.Revive)
            {
                if (OnReviveActivated != null)
                    OnReviveActivated();
            }
            ClosePopupMenu();
        } else
        {
			
			// Hidden so the dialog shows alone; the Cancel path or CloseMiniBank shows it again.
			if(powerupItemButton.type == InventoryItemTypes.Revive)
			{
				revivePopupContainer.SetActive(false);
			}
			if (OnDialogState != null)
				OnDialogState(true);

            // Picks the soft-currency or hard-currency message to match what the item costs.
            if (powerupItemButton.InvItem.CurrencyIsSoft)
            {
                dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-NotEnoughNuts").ToUpper(),
								                                LocalizationManager.GetText("General-BuyMoreNuts").ToUpper(),
								                                LocalizationManager.GetText("General-OkBtn").ToUpper(),
								                                LocalizationManager.GetText("General-CancelBtn").ToUpper());
            } else
            {
                dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("Bank-NotEnoughHardCurrency").ToUpper(),
								                                LocalizationManager.GetText("Bank-BuyHardCurrency").ToUpper(),
								                                LocalizationManager.GetText("General-OkBtn").ToUpper(),
								                                LocalizationManager.GetText("General-CancelBtn").ToUpper());
            }

            // Kept in a field so the handler can unsubscribe from the same box.
            dialogBox.OnSelection += BuyMoreNutsDialogSelection;
        }
    }

    void BuyMoreNutsDialogSelection(bool result)
    {
		
		if (OnDialogState != null)
			OnDialogState(false);

		if (OnDialogResponse != null)
			OnDialogResponse(result);
		
        // Unsubscribes at once, so this box delivers only one answer to this menu.
        dialogBox.OnSelection -= BuyMoreNutsDialogSelection;

        if (result)
        {
            OpenMiniBank();
        }
        else
        {
			if (!powerupPopupContainer.activeSelf) {
				revivePopupContainer.SetActive( true );
			}
        }
    }

    void CurrencyPurchaseComplete()
    {
        CloseMiniBank();
    }

    void DebugGiveExtraBonds()
    {
        PlayerStats.Instance.IncTotalHardCurrency(100, false);
    }
}
