/*
 * Runs the title screen. Play and options stay hidden until a version check ends; then the screen
 * either shows them or asks the user to update and opens the store. Pages switch by sliding
 * between local x 0 and -10, with the visible page at 0. Play hides the buttons, waits one frame
 * and loads a platform-specific intermediate loader scene. The target scene name is stored in
 * GlobalStorage before that load. Button handlers are attached in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour
{
	public const float LOCAL_X_OFFSET = 10;
	
	public MenuButton 	playBtn;
	public MenuButton	optionBtn;
	public MenuButton 	quitBtn;
	public MenuButton	addOneDayBtn;
	
	public GameObject	loadingMessage;
	public GameObject	mainPage;
	public OptionsPage	optionsPage;
	public CreditsPage	creditsPage;
	
	public GameObject  	requiresUpdateMessage;
    
	/// <summary>
	/// Static, so it stays false on later visits to this scene in the same run; ads are requested
	/// only on those later visits.
	/// </summary>
	static bool bFirstTime = true;

    DialogBox dialogBox;
    void Awake()
    {
		mainPage.transform.localPosition = Vector3.zero;
		optionsPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
		creditsPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
		
        GlobalStorage.Instance.Empty();

        playBtn.gameObject.SetActive(false);
        optionBtn.gameObject.SetActive(false);
        // Play and options stay hidden until Begin runs after the version check.
        requiresUpdateMessage.SetActive(false);

        Shader.WarmupAllShaders();
    }
	
    void Start()
    {
		MusicPlayer.Instance.EnterTitle();
        // Without a version checker the screen starts at once. If the check has already finished
        // it is handled now; otherwise it is handled on OnComplete.
        checkVersionNumber = FindObjectOfType(typeof(CheckVersionNumber)) as CheckVersionNumber;
		if(checkVersionNumber != null)
		{
			if(checkVersionNumber.IsCheckComplete)
			{
				VersionNumberCheckComplete();	
			}
			else
			{
				loadingMessage.SetActive(true);
				checkVersionNumber.OnComplete += VersionNumberCheckOnComplete;
			}
		}
		else
			Begin();
    }

	void OnApplicationPause(bool pause)
    {
		if(!pause){
			MusicPlayer.Instance.PauseMusicThenResume();
		}
    }
	
    void Update()
    {
        if(Input.GetKeyDown (KeyCode.Escape))
        {
            // Escape is the Android back key, so pressing it quits.
            Debug.Log("Quitting on Android");
            Application.Quit();
        }
    }

    void VersionNumberCheckOnComplete()
    {
        // Unsubscribes before handling, so the callback runs only once.
        checkVersionNumber.OnComplete -= VersionNumberCheckOnComplete;
        VersionNumberCheckComplete();
    }

    CheckVersionNumber checkVersionNumber;
    void VersionNumberCheckComplete()
    {
        if (checkVersionNumber != null)
        {
            // Destroy takes effect at the end of the frame, so the checker's IsUpdateRequired can
            // still be read below.
            Destroy(checkVersionNumber.gameObject);
        }

        loadingMessage.SetActive(false);

        if (checkVersionNumber.IsUpdateRequired)
        {
            Debug.Log("Prompting User to Update App");
            dialogBox = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-UpdateRequired").ToUpper(),
				                             				LocalizationManager.GetText("General-UpdateRequiredMessage").ToUpper(),
				                             				LocalizationManager.GetText("General-OkBtn").ToUpper());
            dialogBox.OnSelection += RequiresUpdate;
        }
        else
        {
            Begin();
        }
    }

    void RequiresUpdate(bool isApproved)
    {
        dialogBox.OnSelection -= RequiresUpdate;
        dialogBox = null;
        // Any answer opens the store page and leaves the update message up; Begin never runs, so
        // play stays hidden.
        GeneralUtils.OpenStoreURL();
        requiresUpdateMessage.SetActive(true);
    }
	
    void Begin()
    {
        playBtn.gameObject.SetActive(true);
        optionBtn.gameObject.SetActive(true);

        if (GlobalStorage.DISPLAY_DEVELOPMENT_UTILS)
        {
            addOneDayBtn.gameObject.SetActive(true);
        }


        if (Platforms.IsMobile && !bFirstTime)
        {
            if (AdManager.Instance) { AdManager.Instance.TitleScreenOpen(); }
        }
		
		bFirstTime = false;

        // With no playthroughs yet, the day button is hidden even in development builds.
        if (SaveData.GetPlaythroughCount() == 0)
        {
            addOneDayBtn.gameObject.SetActive(false);
        }
    }
	
    void OnEnable()
    {
        playBtn.OnClicked += LoadGame;
        quitBtn.OnClicked += QuitGame;
        addOneDayBtn.OnClicked += AddOneDay;
		optionBtn.OnClicked += GoToOptionsScreen;
    }

    void AddOneDay()
    {
        if (GlobalStorage.DISPLAY_DEVELOPMENT_UTILS)
        {
            // Works only in development builds; the button then hides, allowing one day per Begin.
            SaveData.IncrementArtificialDateForwardOneDay();
            Debug.Log("Adding one artificial day of " + SaveData.GetArtificialDate());
            addOneDayBtn.gameObject.SetActive(false);
        }
    }
	
    void OnDisable()
    {
        playBtn.OnClicked -= LoadGame;
        quitBtn.OnClicked -= QuitGame;
        addOneDayBtn.OnClicked -= AddOneDay;
		optionBtn.OnClicked -= GoToOptionsScreen;
        if (dialogBox != null)
        {
            dialogBox.OnSelection -= RequiresUpdate;
            dialogBox = null;
        }
    }
	
    void LoadGame()
    {
        // Disabling triggers OnDisable, which detaches the button handlers, and it also stops
        // Update, so no second press or Escape quit can happen while loading.
        enabled = false;
        HideButtonsShowLoading();
        // Players with no playthroughs go straight to PrimaryGame; all others go to Menus.
        if(SaveData.GetPlaythroughCount() <= 0)
			StartCoroutine(WaitFrameAndLoadScene("PrimaryGame"));
        else
			StartCoroutine(WaitFrameAndLoadScene("Menus"));
    }
	
    void QuitGame()
    {
		Debug.Log("Quit on Android");
		LocalyticsAndroid.endSession();
		Application.Quit();
    }
	
    public void ClearSavedGame()
    {
        SaveData.ClearSavedData();
        HideButtonsShowLoading();

        //Clear previous instances of scene, don't want to be listening to events 
        GameObject[] gameObjs = (GameObject[]) GameObject.FindObjectsOfType(typeof (GameObject));
        foreach (GameObject gameObj in gameObjs)
        {
            // Keeps this object, the AdManager and the prime[31] object; the IAP manager is
            // cleared instead of destroyed.
            if (gameObj.transform.parent == null && gameObj != gameObject)
            {
                if (gameObj.GetComponent<IAPManager>() != null)
                {
                    gameObj.GetComponent<IAPManager>().Clear();
                }
                else if (gameObj.GetComponent<AdManager>() != null)
                {
                    // do nothing here (AdManager now persists loads of scene.
                }
                else if (gameObj.name != "prime[31]")
                {
                    Destroy(gameObj);
                }
            }
        }

        StartCoroutine(WaitFrameAndLoadScene("TitleScreen"));
    }

    IEnumerator WaitFrameAndLoadScene(string sceneName)
    {
        yield return null; //Wait One Frame
        // Set before the load, so the name is in place when the intermediate scene starts.
        GlobalStorage.Instance.LoaderIntermediateSceneName = sceneName;
        if(Platforms.IsiOS)
			Application.LoadLevel("LoaderIntermediateiOS");
        else
        	Application.LoadLevel("LoaderIntermediateAndroid");
    }

    void HideButtonsShowLoading()
    {
        playBtn.gameObject.SetActive(false);
        loadingMessage.SetActive(true);
    }
	
    void GoToOptionsScreen()
    {
		// Swaps positions: main slides to -10 and options to 0.
		mainPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
		optionsPage.transform.localPosition = Vector3.zero;
    }
	
	public void CloseOptionsScreen()
    {
		mainPage.transform.localPosition = Vector3.zero;
		optionsPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
    }
	
	public void OpenCreditsScreen()
    {
		// Credits take the place of options; CloseCreditsScreen reverses this.
		optionsPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
		creditsPage.transform.localPosition = Vector3.zero;
		creditsPage.Open();
    }
	
	public void CloseCreditsScreen()
    {
		creditsPage.Close();
		creditsPage.transform.localPosition = Vector3.left * LOCAL_X_OFFSET;
		optionsPage.transform.localPosition = Vector3.zero;
    }
}
