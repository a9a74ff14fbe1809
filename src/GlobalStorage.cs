/*
 * Loads and holds game-wide data in a singleton that survives scene loads. The Instance getter
 * adopts a GlobalStorage already in the scene, or builds a new one and calls Load on it. Awake
 * keeps the first instance and destroys any later copies. Load sets the tween rule, reads
 * GeneralData from Resources and the inventory, then applies quality, launch-count and frame-rate
 * settings, and refreshes the ad manager's donated state.
 */
using UnityEngine;

public class GlobalStorage : MonoBehaviour
{
	public static bool DISPLAY_DEVELOPMENT_UTILS = false;

	//scene related stuff
	public string LoaderIntermediateSceneName { get; set; }

	//storage related stuff
	private InventoryMaster inventoryMaster;
	private GeneralData generalData;
	public GeneralData GeneralData {get{return generalData;}}
	public InventoryMaster InventoryMaster { get { return inventoryMaster;}}

	//singleton stuff
	private static GlobalStorage instance;
	public static GlobalStorage Instance
	{
		get
		{
			if(instance == null)
			{
				// An instance found in a scene is adopted without calling Load, so its GeneralData
				// and InventoryMaster stay null until Load is called on it.
				instance = FindObjectOfType(typeof(GlobalStorage)) as GlobalStorage;
				if(instance == null)
				{
					// AddComponent runs Awake before it returns, which registers this object as
					// the instance and marks it DontDestroyOnLoad.
					instance = new GameObject("_GlobalStorage").AddComponent<GlobalStorage>();
					instance.Load();
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			// A later copy, such as one in a reloaded scene, destroys its own GameObject so the
			// first instance stays the singleton.
			Destroy(gameObject);
			return;
		}
	}

	public void Load()
	{
		Go.duplicatePropertyRule = DuplicatePropertyRuleType.RemoveRunningProperty;

		//load stuff
		generalData = ((GameObject)Resources.Load("Data/GeneralData")).GetComponent<GeneralData>();
		inventoryMaster = InventoryLoader.LoadInventory();


		SetQualitySettings();
		FirstLoadCheck();
		DeviceSettings();


		//HACK: ugly hack for now
		if(AdManager.Instance)
			AdManager.Instance.UpdateDonatedState();
	}

	private void DeviceSettings()
	{
		//don't let the device go to sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if(Platforms.IsMobileSlow)
		{
			Application.targetFrameRate = 30;
		}
		else
		{
			Application.targetFrameRate = 60;
		}
	}

	private void FirstLoadCheck()
	{
		int launchCount = SaveData.GetNumOfTimesLaunched();
		// A count of zero or less means a first launch, so the rating countdown is seeded and
		// first-launch analytics are sent; the count itself goes up on every Load.
		if(launchCount <= 0)
		{
			SaveData.SetNumOfTimesUntilShowRating(GeneralUtils.numTimesUntilShowRating);
			LocalyticsManager.LaunchedAppFirstTime();
		}
		SaveData.IncNumOfTimesLaunched();
	}

	private void SetQualitySettings()
	{
		if(Platforms.IsiOSSuperFast || Platforms.IsAndroidSuperFast)
		{
			QualitySettings.SetQualityLevel((int)QualityLevelTypes.Three_Good);
		}
		else
		{
			QualitySettings.SetQualityLevel((int)QualityLevelTypes.One_Fast);
		}

		int qualityLevel = QualitySettings.GetQualityLevel();
		QualityLevelTypes typedLevel = (QualityLevelTypes)qualityLevel;
		Debug.Log("Setting quality settings to " + typedLevel.ToString() );
	}

	public void Empty()
	{

	}



}                                         
