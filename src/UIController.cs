using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game HUD, drawn by uiCamera: nut counter, level bar, secondary weapon button and its
/// ammo count, plus the power-up popup, the pause screen and the death screen.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController instance;
	
	public Camera uiCamera;
	public PowerupMenu powerupMenu;
	public PrimaryController primaryController;
	
	public tk2dTextMesh nutCountTextMesh;
	public tk2dTextMesh levelTextMesh;
	public LevelBarFanfare levelBarFanfare;
	
	public Renderer secondaryWeaponGraphic;
	public tk2dTextMesh secondaryAmmoCountTextMesh;
	
	public GameObject pauseScreen;
	public MenuButton resumeBtn;
	public MenuButton quitBtn;
	
	public GameObject deathScreen;
	
	public tk2dTextMesh debugLevelChunkNameTextMesh;
	
	public Color flashColor = Color.red;
	
	private bool isPaused;
	private bool isDead;
	private Color levelTextColor;
	
	/// <summary>
	/// Set here, not in Start, because other scripts read instance in their Start.
	/// </summary>
	void Awake()
	{
		instance = this;
		
		levelTextColor = levelTextMesh.color;
		
		if(debugLevelChunkNameTextMesh != null)
		{
			debugLevelChunkNameTextMesh.gameObject.SetActive(GlobalStorage.DISPLAY_DEVELOPMENT_UTILS);
		}
	}
	
	void OnEnable()
	{
		resumeBtn.OnClicked += ResumeGame;
		quitBtn.OnClicked += QuitGame;
	}
	
	void OnDisable()
	{
		resumeBtn.OnClicked -= ResumeGame;
		quitBtn.OnClicked -= QuitGame;
	}
	
	/// <summary>
	/// A new run's HUD: no screen or popup open, no nuts, an empty level bar, the HUD camera on.
	/// </summary>
	public void Init()
	{
		isPaused = false;
		isDead = false;
		
		pauseScreen.SetActive(false);
		deathScreen.SetActive(false);
		ClosePowerupMenu();
		
		UpdateNutCount(0);
		levelBarFanfare.ManualSetBarPercent(0f);
		
		uiCamera.enabled = true;
	}
	
	public void UpdateNutCount(int nutCount)
	{
		nutCountTextMesh.text = nutCount.ToString();
		nutCountTextMesh.Commit();
	}
	
	/// <summary>
	/// progress is the part of the current level already earned, from 0 to 1.
	/// </summary>
	public void UpdateLevelProgress(int level, float progress, bool decrease)
	{
		levelTextMesh.text = LocalizationManager.GetText("General-Lvl").ToUpper() + " " + level;
		levelTextMesh.Commit();
		
		levelBarFanfare.SetBarPercent(progress, decrease);
	}
	
	/// <summary>
	/// Briefly shows the level text in flashColor after progress was lost.
	/// </summary>
	public void FlashLevelProgress()
	{
		StopCoroutine("FlashLevelProgressCo");
		StartCoroutine("FlashLevelProgressCo");
	}
	
	IEnumerator FlashLevelProgressCo()
	{
		levelTextMesh.color = flashColor;
		levelTextMesh.Commit();
		
		yield return new WaitForSeconds(0.2f);
		
		levelTextMesh.color = levelTextColor;
		levelTextMesh.Commit();
	}
	
	public void LevelUp()
	{
		levelBarFanfare.LevelUp();
	}
	
	public void UpdateRemainingSecondaryAmmoCount(int remainingAmmo)
	{
		secondaryAmmoCountTextMesh.text = remainingAmmo.ToString();
		secondaryAmmoCountTextMesh.Commit();
	}
	
	public void SetSecondaryWeaponButtonGraphic(Texture2D tex)
	{
		secondaryWeaponGraphic.material.mainTexture = tex;
		secondaryWeaponGraphic.enabled = true;
	}
	
	/// <summary>
	/// Shows the secondary button empty, with no weapon and no ammo count, while a crate's icon
	/// flies to it; SetSecondaryWeaponButtonGraphic fills it again.
	/// </summary>
	public void ActivateEmptyButton()
	{
		secondaryWeaponGraphic.enabled = false;
		
		secondaryAmmoCountTextMesh.text = string.Empty;
		secondaryAmmoCountTextMesh.Commit();
	}
	
	public void UpdateDebugLevelChunkName(string chunkName)
	{
		if(debugLevelChunkNameTextMesh != null)
		{
			debugLevelChunkNameTextMesh.text = chunkName;
			debugLevelChunkNameTextMesh.Commit();
		}
	}
	
	public void ActivatePowerupMenu()
	{
		if(isPaused || isDead)
		{
			return;
		}
		
		powerupMenu.gameObject.SetActive(true);
		powerupMenu.ShowDefaultPopup();
		
		LocalyticsManager.OpenedPowerupMenu();
	}
	
	public void DeactivatePowerupMenu()
	{
		powerupMenu.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Stops game time and sound and shows the pause screen; its resume and quit buttons end it.
	/// </summary>
	public void StartPauseMenu()
	{
		if(isPaused || isDead)
		{
			return;
		}
		
		isPaused = true;
		TimeManager.PauseTime();
		AudioManager.Instance.PauseAllSounds();
		
		pauseScreen.SetActive(true);
	}
	
	void EndPause()
	{
		pauseScreen.SetActive(false);
		
		AudioManager.Instance.UnPauseAllSounds();
		TimeManager.UnPauseTime();
		isPaused = false;
	}
	
	void ResumeGame()
	{
		if(isPaused)
		{
			EndPause();
			
			// The finger that pressed resume does not count as gameplay input.
			InputManager.SetLockUntilFingerUpOrNoFingers();
		}
	}
	
	void QuitGame()
	{
		if(isPaused)
		{
			EndPause();
			primaryController.Quit();
		}
	}
	
	/// <summary>
	/// Shows the death screen; with offerRevive, the power-up popup opens on its revive offer.
	/// </summary>
	public void DeathStart(bool offerRevive)
	{
		isDead = true;
		
		deathScreen.SetActive(true);
		
		ClosePowerupMenu();
		if(offerRevive)
		{
			powerupMenu.gameObject.SetActive(true);
			powerupMenu.ShowRevivePopup();
		}
	}
	
	public void TimeUntilDeathComplete(float timeLeft)
	{
		if(powerupMenu.gameObject.activeSelf)
		{
			powerupMenu.TimeUntilDeathComplete(timeLeft);
		}
	}
	
	/// <summary>
	/// The run is over: the popup, the death screen and the HUD camera go off until the next Init.
	/// </summary>
	public void DeathComplete()
	{
		ClosePowerupMenu();
		deathScreen.SetActive(false);
		
		uiCamera.enabled = false;
	}
	
	/// <summary>
	/// After a revive: the death screen goes away and the HUD is back. The revive popup closes
	/// itself through PowerupMenu.ClosePopupMenu.
	/// </summary>
	public void DeathRestart()
	{
		isDead = false;
		
		deathScreen.SetActive(false);
		
		uiCamera.enabled = true;
	}
	
	/// <summary>
	/// Closes an open power-up popup the way its close button does, so both of its popups are
	/// hidden; turns the menu off directly when it refuses (its mini bank is open).
	/// </summary>
	void ClosePowerupMenu()
	{
		if(powerupMenu.gameObject.activeSelf)
		{
			powerupMenu.ClosePopupMenu();
		}
		DeactivatePowerupMenu();
	}
}
