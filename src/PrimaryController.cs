/*
 * Runs one gameplay outing. Setup resets stats, UI, input and the player, then builds the level.
 * In a test scene holding a LevelChunkController, it either rebuilds that chunk from XML or uses
 * the scene's own enemies. Update, LateUpdate and FixedUpdate tick the managers by hand while the
 * static playAllManualUpdates flag allows it. On death, EndOfOuting either restarts for the
 * tutorial or runs a three-second countdown, which the power-up menu's revive, bank and dialog
 * events can pause, restart or cancel. The countdown then plays the RV pickup and returns to the
 * menus. The two dieing flags coordinate these coroutines.
 */
using UnityEngine;
using System.Collections;

public class PrimaryController : MonoBehaviour
{
	public LevelBuilder levelBuilder;
	private GameObject[] sceneList;
	public EnemyManager enemyManager;
	public NutsManager nutsManager;
	public PlayerController playerController; 
	public InputManager inputManager;
	public TutorialHandler tutorialHandler;

	public GameStats gameStats;
	public UIController uiController;
	
	public GameObject transitionCam;
	
	public GameObject RVInstance;
	
	/// <summary>
	/// Static so other code can stop gameplay ticking; Update notices each change.
	/// </summary>
	public static bool playAllManualUpdates = true;
	public static bool runInputManagerUpdates = true;
	/// <summary>
	/// Last seen value of playAllManualUpdates, used to clear input whenever the flag toggles.
	/// </summary>
	private bool prevPlayAllManualUpdates = true;
	public bool isTutorialEnabledAtStart = true;
	
	private bool isSceneTesting;
		
	public PrimaryMenu primaryMenu;
	
	/// <summary>
	/// True from the start of the death countdown until a revive or the countdown finishing.
	/// </summary>
	private bool dieingInProgress;
	private bool isDieingCoroutineInProgress; //This is to signal to stop the current waiting for death coroutine
	private bool isFirstPlayThrough;
	
	public GameObject loadingMessage;

	void Awake()
	{
		RVInstance.SetActive(false);
		
		// Overrides the inspector value, so the tutorial branch is never taken and the tutorial is
		// always hidden and disabled.
		isTutorialEnabledAtStart = false;
		
		if (isTutorialEnabledAtStart)
		{
			playAllManualUpdates = false;
		}
		else
		{
			tutorialHandler.HideTutorial();
			tutorialHandler.enabled = false;
		}
	}

	void Start()
	{
		// Read once, so only the first death of the first playthrough calls DeathStart(false).
		isFirstPlayThrough = SaveData.GetPlaythroughCount() == 0;
		loadingMessage.SetActive(false);
		Setup();
	}
	
	void OnEnable()
	{
		// Handlers are removed in OnDisable, so while this object is inactive behind the menu it
		// ignores deaths and menu events.
		playerController.myDeath += EndOfOuting;
		uiController.powerupMenu.OnReviveActivated += Revive;
		uiController.powerupMenu.OnBankState += BankStateChange;
		uiController.powerupMenu.OnDialogState += DialogStateChange;
		uiController.powerupMenu.OnDialogResponse += DialogResponse;
	}
	void OnDisable()
	{
		playerController.myDeath -= EndOfOuting;
		uiController.powerupMenu.OnReviveActivated -= Revive;
		uiController.powerupMenu.OnBankState -= BankStateChange;
		uiController.powerupMenu.OnDialogState -= DialogStateChange;
		uiController.powerupMenu.OnDialogResponse -= DialogResponse;
	}
	
	
	/// <summary>
	/// This function is to setup the game interface elements---For the first time or restarting.
	///	The game is play-able after this function is called.
	/// </summary>
	public void Setup()
	{
		loadingMessage.SetActive(false);
		// Re-enables input, which the death countdown turns off.
		runInputManagerUpdates = true;
		gameStats.Init();
		
		InputManager.ClearTouchLock();
		inputManager.Clear();
		
		LocalyticsManager.OutingStartedEvent();
		
		uiController.Init();
		GameStats.instance.StartCountingDuration();
		

		playerController.Init(); //Init before level creation

		// Becomes false whenever a LevelChunkController is found, including the XML rebuild path,
		// so InitTransition is skipped in chunk tests.
		bool testingNeedTransition = true;

		// Outside the PrimaryGame scene, a LevelChunkController marks a scene that tests a single
		// level chunk.
		if (Application.loadedLevelName == "PrimaryGame")
		{
			levelBuilder.BuildInit();
		}
		else
		{
			LevelChunkController levelChunkController = FindObjectOfType(typeof(LevelChunkController)) as LevelChunkController;
			if (levelChunkController == null)
			{
				levelBuilder.BuildInit();
			}
			else
			{
				testingNeedTransition = false;
				isSceneTesting = true;
				playerController.transform.position = new Vector3(playerController.transform.position.x, playerController.transform.position.y, 0);
				if (levelChunkController.testAsXML) {
					Debug.Log("Test As XML");
					levelBuilder.testSpecificLevelChunk = Application.loadedLevelName;
					levelBuilder.testSpecificVariant = levelChunkController.GetSelectedVariantIndex();
					Debug.Log ("TestSpecificVariant:" + levelBuilder.testSpecificVariant);
					// The placed chunk is removed, and the level is built from data using this
					// scene's name and the selected variant.
					Destroy(levelChunkController.gameObject);
					levelBuilder.BuildInit();
				} else {				
					// Every Enemy object goes to enemyManager, but only those tagged "Enemy" get
					// SetupEnemy.
					Enemy[] sceneEnemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
					if (sceneEnemies != null)
					{
						GameObject[] enemies = new GameObject[sceneEnemies.Length];
						for (int p = 0; p < enemies.Length; ++p)
						{
							enemies[p] = sceneEnemies[p].gameObject;
							if(sceneEnemies[p].gameObject.tag == "Enemy"){
								levelBuilder.SetupEnemy(sceneEnemies[p]);
							}
							
						}
						enemyManager.AddEnemyGameObjectList(enemies);
					}
				}
			}
		}
	
		if (testingNeedTransition)
		{
			playerController.InitTransition(); //Need to do this after levelBuilder inits
		}
		
		MusicPlayer.Instance.EnterFarmlands();
	}
	
	void Update()
	{
		// Any pause or resume of manual updates clears buffered input.
		if (playAllManualUpdates != prevPlayAllManualUpdates)
		{
			inputManager.Clear();
			prevPlayAllManualUpdates = playAllManualUpdates;
		}
		
		if (playAllManualUpdates)
		{
			enemyManager.ManualUpdate();
			playerController.ManualUpdate();
			if (runInputManagerUpdates)
			{
				inputManager.ManualUpdate();
			}
			nutsManager.ManualUpdate();
			levelBuilder.PlayerPositionUpdate(playerController.transform.position, !isSceneTesting);
		}
	}
	
	void LateUpdate()
	{
		if (playAllManualUpdates)
		{
			playerController.ManualLateUpdate();
		}
	}
	
	/// <summary>
	/// Runs even when playAllManualUpdates is false.
	/// </summary>
	void FixedUpdate()
	{
		enemyManager.ManualFixedUpdate();
		nutsManager.ManualFixedUpdate();
	}

	/// <summary>
	/// On resume (pause is false), the pause menu opens if the UI camera is on.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause && uiController.uiCamera.enabled)
		{
			uiController.StartPauseMenu();
		}
	}
	
	/// <summary>
	/// If the Menus scene is not loaded, it is loaded additively and the menu is looked up one
	/// frame later. Both paths deactivate this controller and clear the outing.
	/// </summary>
	public void BackToMenu()
	{
		playerController.playerCharacter.ResetPlayerColor();
		
		if (primaryMenu == null)
		{
			primaryMenu = FindObjectOfType(typeof(PrimaryMenu)) as PrimaryMenu;
		}
		
		if (primaryMenu == null)
		{
			loadingMessage.SetActive(true);
			Application.LoadLevelAdditive("Menus");
			StartCoroutine(WaitFrameAndFinishLoad());
		}
		else
		{
			primaryMenu.gameObject.SetActive(true);
			primaryMenu.Init();
		
			gameObject.SetActive(false);
						
			ClearExistGame();
		}
	}
	
	private void ClearExistGame()
	{
		levelBuilder.Clear();
		playerController.playerCharacter.ResetPlayerColor();
		playerController.OutingEnd();	
	}
	
	IEnumerator WaitFrameAndFinishLoad()
	{
		yield return null;
		loadingMessage.SetActive(false);
		primaryMenu = FindObjectOfType(typeof(PrimaryMenu)) as PrimaryMenu;
		// Gives the newly loaded menu a reference back to this controller.
		primaryMenu.primaryController = this;
		
		gameObject.SetActive(false);
		
		ClearExistGame();
	}
	
	/// <summary>
	/// Restarts without leaving the scene: it restores normal time scale, resumes manual updates
	/// and reruns Setup.
	/// </summary>
	public void QuickGameRestart()
	{
		levelBuilder.Clear();
		
		TimeManager.SetRegularTimeScale();
		playAllManualUpdates = true;

		Setup();
	}

	void EndOfOuting()
	{
		// Until the gameplay tutorial is complete, a death restarts the outing instead of going to
		// the menu.
		if (!SaveData.GetIsGameplayTutorialComplete())
		{
			StartCoroutine(ReplayTutorial());
		}
		else
		{
			StartCoroutine(ShortWaitAndBackToMenu());
		}
	}

	IEnumerator WaitFrameAndBackToMenu()
	{
		yield return null;
		BackToMenu();
	}
	
	/// <summary>
	/// Opening the bank mid-death stops the running countdown. Closing it starts a fresh countdown
	/// two frames later.
	/// </summary>
	void BankStateChange(bool isOpen)
	{
		if (isOpen)
		{
			if (dieingInProgress)
			{
				isDieingCoroutineInProgress = false;
			}
		}
		else
		{
			if (dieingInProgress)
			{
				StartCoroutine(WaitTwoFramesAndStartShortWaitAndBackToMenu());
			}
		}
	}
	
	void DialogResponse(bool result)
	{
		// A negative dialog answer during a death restarts the countdown.
		if (!result && dieingInProgress)
		{
			StartCoroutine(WaitTwoFramesAndStartShortWaitAndBackToMenu());
		}
	}
	
	void DialogStateChange(bool isOpen)
	{
		if (isOpen)
		{
			if (dieingInProgress)
			{
				isDieingCoroutineInProgress = false;
			}
		}
		else
		{
			//Nothing
		}
	}
	
	IEnumerator WaitTwoFramesAndStartShortWaitAndBackToMenu()
	{
		// Cleared first so any running countdown exits at its next check. The two-frame wait lets
		// it do so before the new countdown sets the flag back to true.
		isDieingCoroutineInProgress = false;
		yield return null;
		yield return null;
		
		// A revive during the wait clears dieingInProgress and skips the restart.
		if (dieingInProgress)
		{
			StartCoroutine(ShortWaitAndBackToMenu());
		}
	}
	
	IEnumerator ShortWaitAndBackToMenu()
	{
		// Real time keeps the countdown independent of the game's time scale.
		float startTime = Time.realtimeSinceStartup;
		runInputManagerUpdates = false;
		isDieingCoroutineInProgress = true;
		
		// Death-start effects run only on the first entry. A restarted countdown skips them but
		// still waits a full 3 seconds again.
		if (!dieingInProgress)
		{
			dieingInProgress = true;
			MusicPlayer.Instance.SlowAudio();
			uiController.DeathStart(!isFirstPlayThrough);
			if (isFirstPlayThrough)
			{
				isFirstPlayThrough = false;
			}
		}
		
		float deathWaitTime = 3.0f;
		
		// Ends on timeout, on a revive (dieingInProgress cleared) or on cancellation
		// (isDieingCoroutineInProgress cleared).
		while ((Time.realtimeSinceStartup - startTime < deathWaitTime)
			 && dieingInProgress && isDieingCoroutineInProgress)
		{
			uiController.TimeUntilDeathComplete(deathWaitTime - (Time.realtimeSinceStartup - startTime));
			yield return null;
		}
		
		// Only a countdown that ran out finishes the death. For example, a bank opened at 1.2 s
		// cancels it here.
		if (dieingInProgress && isDieingCoroutineInProgress)
		{
			dieingInProgress = false;
			uiController.DeathComplete();
			GameStats.instance.StatsComplete = true;
			BeginRVPickup();
			// One second for the RV pickup before leaving.
			yield return new WaitForSeconds(1);
			BackToMenu();
		}
	}
	
	public void Quit()
	{
		// With no counted playthrough, it goes back to the title screen through the platform's
		// loader scene instead of the menu.
		if(SaveData.GetPlaythroughCount() <= 0){
			Destroy (((WeaponManager)FindObjectOfType(typeof(WeaponManager))).gameObject);
			GlobalStorage.Instance.LoaderIntermediateSceneName = "TitleScreen";
			if (Platforms.IsiOS) {
				Application.LoadLevel("LoaderIntermediateiOS");
			} else {
				Application.LoadLevel("LoaderIntermediateAndroid");
			}
		} else {
			BackToMenu();
		}
	}
	
	IEnumerator ReplayTutorial()
	{
		float startTime = Time.realtimeSinceStartup;
		
		uiController.DeathStart(false);
		while (Time.realtimeSinceStartup - startTime < 1.0f)
		{
			yield return null;
		}
		
		ClearExistGame();
		QuickGameRestart();
	}

	void Revive()
	{	
		// Input stays locked until fingers lift, so the revive tap does not also act in the game.
		InputManager.SetLockUntilFingerUpOrNoFingers();
		runInputManagerUpdates = true;
		dieingInProgress = false;
		uiController.DeathRestart();
		MusicPlayer.Instance.ResetAudioPitches();
		playerController.UnDie();
	}
	
	void BeginRVPickup()
	{
		transitionCam.SetActive(true);
		// Places the RV 9 units left, 3.5 down and 5 forward of the transition camera;
		// RVDeathPickup then drives it 40 units right.
		Vector3 target = new Vector3(transitionCam.transform.position.x - 9, transitionCam.transform.position.y - 3.5f, transitionCam.transform.position.z + 5);
		RVInstance.transform.position = target;
		RVInstance.SetActive(true);
		// Calls Init by name on the RV's components, passing the camera.
		RVInstance.SendMessage("Init", transitionCam);
	}
}
