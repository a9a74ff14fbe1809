/*
 * Drives the menu shown between runs. A scene singleton picks a starting page from the
 * daily-reward streak and the stats state. It then steps through the Engagement, Stats and Store
 * pages with coroutines, and stepping past Store starts the game. Init must run before any page
 * change, because it links every page back to this menu, hides them all and opens the chosen page
 * with a zero-step ChangePage. Donation state from the purchase manager and save data decides
 * between the donate and thank-you buttons and whether ads run, and button handlers are added in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

public class PrimaryMenu : MonoBehaviour
{
    public Camera menuCam;
    public MenuEnvironmentController environmentController;
    public MenuButton storeNextBtn;
    public MenuButton homeBtn;
    public MenuButton donateBtn;
    public MenuButton thankYouBtn;
    public MenuButton leaderboardBtn;
    public Transform donateSpinner;
    public MenuPage[] pages;
    public RankCurrencyDisplay currencyDisplay;
    /// <summary>
    /// Cast to int to index pages, so the enum order must match the order of the pages array; it
    /// holds Unset until Init chooses a page.
    /// </summary>
    public PageTypes currPage;
    private bool finishedInitialLoad;
    private bool bEnableLeaderboards;
    /// <summary>
    /// Degrees per second applied to the donate spinner in Update.
    /// </summary>
    private float spinnerRotateSpeed = 40.0f;


    public RankCurrencyDisplay rankCurrencyDisplay;
    public GameObject loadingMessage;
    public PrimaryController primaryController;
    public EngagementScreen engagementScreen;
    public PlayerCharacter playerCharacter;
    public MenuPlayerCharacter menuPlayer;

    private static PrimaryMenu instance;
    public static PrimaryMenu Instance
    {
        get {
            // Looked up lazily with a scene search on first access, then cached; stays null if no
            // PrimaryMenu is in the scene.
            if ( instance == null )
            {
                instance = FindObjectOfType( typeof(PrimaryMenu) ) as PrimaryMenu;
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Baseline rank for the Stats-page check in ChangePage; a difference there flags newly
    /// unlocked store items.
    /// </summary>
    private int prevPlayerRank = 1;

    private void Awake()
    {
        currPage = PageTypes.Unset;
        
        loadingMessage.SetActive( false );
    }

    private void OnApplicationPause( bool pause )
    {
        // because this is after the ad shows, this business does a pretty good job of fixing things from using the device's media controls
        if (pause == false) {
            MusicPlayer.Instance.PauseMusicThenResume();
        }
    }    

    private void Start()
    {
        Init();
        
        menuPlayer.PlayRegularIdle();
    }
    
    private void BeginStatsTesting()
    {
        // Creates a separate GameStats object and marks its stats complete, which makes Init
        // choose the Stats page and stops ChangePage from skipping it.
        GameObject gameStatsGo = new GameObject();
        gameStatsGo.AddComponent<GameStats>();
        GameStats.instance.StatsComplete = true;
    }
    
    public void Init()
    {
        loadingMessage.SetActive( false );
        
        // equip default avatar
        EquipDefaultAvatar();
   
        prevPlayerRank = PlayerStats.Instance.PlayerRank;
        
        // Both dates are cut to midnight, so the difference below counts calendar days rather than
        // 24-hour spans.
        System.DateTime dateStartStreak = SaveData.GetTimeStartDailyRewardsStreak().Date;
        System.DateTime now = System.DateTime.Now.Date;
        if (GlobalStorage.DISPLAY_DEVELOPMENT_UTILS)
        {
            Debug.Log("BEFORE " + now);
            // Development builds can shift today by a saved day offset to test the streak.
            now = now.AddDays(SaveData.GetArtificialDate());
            Debug.Log("AFTER " + now);
        }
      
        long deltaDayCount = (now - dateStartStreak).Days;
        // Requires a recorded playthrough as well as a non-positive streak, so a player with no
        // playthroughs falls through to the day-count test below.
        if (SaveData.GetNumOfDaysInARowDailyRewardsStreak() <= 0 && SaveData.GetPlaythroughCount() >= 1)
        {
            //first day
            // start streak no matter what
            SaveData.SetNumOfDaysInARowDailyRewardsStreak(0);
            SaveData.SetTimeStartDailyRewardsStreak(System.DateTime.Now);
            currPage = PageTypes.Engagement;
        }
        else if (deltaDayCount > 0 && deltaDayCount >= SaveData.GetNumOfDaysInARowDailyRewardsStreak())
        {
                // Engagement is due once the days since the streak start reach the streak count,
                // and more days than that resets the streak. Example: with a streak of 2, two days
                // passed opens Engagement as is, three days resets to 0 and restarts from now, and
                // one day falls through to Stats or Store.
                if (deltaDayCount > SaveData.GetNumOfDaysInARowDailyRewardsStreak())
                {//  -> if > 1 day has passed, act like you never gotten the award
                    Debug.LogError("Waited Too Long to Return Reset");
                    if (GlobalStorage.DISPLAY_DEVELOPMENT_UTILS) {
                        // Clears the development day offset so the reset streak is measured from
                        // the real date again.
                        SaveData.SetArtificialDate(0);   
                    }
                    SaveData.SetNumOfDaysInARowDailyRewardsStreak(0);
                    SaveData.SetTimeStartDailyRewardsStreak(System.DateTime.Now);
                }

                currPage = PageTypes.Engagement;
        }
        else if (GameStats.instance != null && GameStats.instance.StatsComplete)
        {
            // Stats is chosen only when a GameStats object exists and reports its stats complete.
            currPage = PageTypes.Stats;   
        }
        else 
        {
            currPage = PageTypes.Store;       
        }
            
        // Every page gets a back-reference and starts hidden; ChangePage(0) below activates only
        // the chosen one.
        for (int pagesItr = 0; pagesItr < this.pages.Length; ++pagesItr)
        {
            this.pages[pagesItr].PrimaryMenu = this;
            this.pages[pagesItr].gameObject.SetActive(false);
        }

        // A donation recorded by either source counts. A donor sees the thank-you button and ads
        // are turned off; everyone else sees the donate button and ads are on. The ad manager may
        // be absent, hence the checks.
        if(IAPManager.Instance.GetHasDonated() || SaveData.GetHasDonated())
        {
            donateBtn.gameObject.SetActive(false);
            thankYouBtn.gameObject.SetActive(true);
            
            if(AdManager.Instance)
            {
                AdManager.Instance.DisableAds();
            }            
        }
        else
        {
            donateBtn.gameObject.SetActive(true);
            thankYouBtn.gameObject.SetActive(false);
            
            if(AdManager.Instance)
            {
                AdManager.Instance.EnableAds();
            }
        }
        IAPManager.Instance.CheckProductsGeneric();

        // Button visibility follows the same flag that OnEnable and OnDisable use for its click
        // handler.
        if ( bEnableLeaderboards )
        {
            leaderboardBtn.gameObject.SetActive(true);
        }
        else
        {
            leaderboardBtn.gameObject.SetActive(false);
        }
        
        menuCam.gameObject.SetActive(true);
        
        
        this.rankCurrencyDisplay.Init();
        // Direction 0 reopens currPage without closing anything. The coroutine runs until its
        // first yield, so the next line sets finishedInitialLoad to false before the coroutine
        // resumes on the next frame, sets it to true and starts the menu music.
        StartCoroutine(ChangePage(0));
        finishedInitialLoad = false;
    }

    public void Update()
    {
    	// The spinner turns only while no donation is recorded, at spinnerRotateSpeed degrees per
    	// second around z.
    	if(!IAPManager.Instance.GetHasDonated() && !SaveData.GetHasDonated())
    	{
    		donateSpinner.Rotate(new Vector3(0,0,-spinnerRotateSpeed*Time.deltaTime));
    	}
    }
    
    public void DonationCompleted()
    {
        // Swaps the buttons only; ad state stays as Init set it.
        donateBtn.gameObject.SetActive(false);
        thankYouBtn.gameObject.SetActive(true);
    }

    private void DonateButtonClicked()
    {
        // A purchase is requested only when neither the purchase manager nor save data records a
        // donation.
        if(IAPManager.Instance.GetHasDonated() || SaveData.GetHasDonated())
        {
            Debug.Log("ERROR: Player has already donated. Do the other thing");
        }
        else
        {
            Debug.Log("Attempting to make a donation purchase in the PrimaryMenu.");
            IAPManager.Instance.BuyItem("donation");
        }
    }    
    
    private void OnEnable()
    {
        // Restores the normal time scale whenever the menu becomes active.
        TimeManager.SetRegularTimeScale();
        
    	this.rankCurrencyDisplay.openBankBtn.OnClicked += OpenBank;
        this.homeBtn.OnClicked += GoToHome;
        this.donateBtn.OnClicked += DonateButtonClicked;
        this.thankYouBtn.OnClicked += OpenThankYou;
        
        // The leaderboard handler is added and removed only under bEnableLeaderboards, so the flag
        // must not change while the menu is enabled.
        if(bEnableLeaderboards) leaderboardBtn.OnClicked += OpenLeaderboards;
    }
    private void OnDisable()
    {
        this.rankCurrencyDisplay.openBankBtn.OnClicked -= OpenBank;
        this.homeBtn.OnClicked -= GoToHome;
        this.donateBtn.OnClicked -= DonateButtonClicked;
        this.thankYouBtn.OnClicked -= OpenThankYou;

        if(bEnableLeaderboards) leaderboardBtn.OnClicked -= OpenLeaderboards;
    }


    
    public void GoToNextPage()
    {
        StartCoroutine(ChangePage(1));

    }
    
    public void GoToPrevPage()
    {
        StartCoroutine(ChangePage(-1));
    }
    
    /// <summary>
    /// Moves currPage by direction steps. It closes the old page first and waits for the delay its
    /// ClosePage returns, then either opens the new page or, on reaching Game, hands over to
    /// GoToGame. Whichever branch runs, the first completion starts the menu music.
    /// </summary>
    private IEnumerator ChangePage(int direction)
    {           
        //tells which direction to navigate
        if ( direction > 0 && (int)currPage >= pages.Length )
        {
            // A refused step only logs and yields a frame; currPage stays as it is.
            Debug.LogError("Can not go to next page");
            yield return null;
        }
        else if ( direction < 0 && currPage <= PageTypes.Engagement )
        {
            Debug.LogError("Can not go to prev page");
            yield return null;
        }
        else
        {
            // With no completed stats, Stats is skipped both ways between Engagement and Store.
            if ( (currPage == PageTypes.Engagement && direction > 0) || (currPage == PageTypes.Store && direction < 0) )
            {
                if ( GameStats.instance == null || GameStats.instance.StatsComplete == false )
                {
                    // Example: going forward from Engagement (0), direction becomes 2 and lands on
                    // Store (2); going back from Store, -2 lands on Engagement.
                    direction *= 2;
                }
            }
            // Leaving the Stats page after a rank change flags store unlocks for the old and new
            // ranks before the baseline is updated.
            if ( currPage == PageTypes.Stats && prevPlayerRank != PlayerStats.Instance.PlayerRank)
            {
                NewRankAchieved();
                prevPlayerRank = PlayerStats.Instance.PlayerRank;
            }
            
            // Direction 0 (the call from Init) and the Game value skip the close step and yield
            // one frame instead.
            if( currPage != PageTypes.Game && direction != 0 )
            {
                // ClosePage returns how long its closing takes; the page is deactivated only after
                // that wait.
                float closeDelay = pages[ (int)currPage ].ClosePage();
                yield return new WaitForSeconds( closeDelay );
                pages[ (int)currPage ].gameObject.SetActive( false );
            }
            else 
            {
                yield return null;
            }
            
            // Enum values are consecutive, so adding direction steps through the pages; one step
            // forward from Store (2) gives Game (3).
            currPage = (PageTypes)((int)currPage + direction);
            
            if( currPage == PageTypes.Game )
            {
                GoToGame();
            }
            else
            {
                // The environment switches to the new page index before the page is shown and
                // opened.
                environmentController.ChangePage( (int)currPage );
                this.pages[ (int)currPage ].gameObject.SetActive( true );
                this.pages[ (int)currPage ].OpenPage();
                
                // Every page opened here counts toward the iOS rating prompt.
                RVEnterCountForRating();
            }
        }
        if (finishedInitialLoad == false) {
            finishedInitialLoad = true;
            MusicPlayer.Instance.EnterMenu();
            MusicPlayer.Instance.ResetAudioPitches();
        }
    }
    
    private void RVEnterCountForRating()
    {
        if(Platforms.IsiOS)
        {
            // On iOS the saved countdown is decremented and saved on each call, and the rate alert
            // is requested once it reaches zero or below.
            int timesUntilShowRating = SaveData.GetNumOfTimesUntilShowRating() - 1;
            SaveData.SetNumOfTimesUntilShowRating(timesUntilShowRating);
            Debug.LogWarning(timesUntilShowRating + " times until showing rate me dialog on iOS");
            if(timesUntilShowRating <= 0)
            {
                iPhoneUtilities.Singleton.ShowAlertOfType("rate");
            }
        }
    }

    private void GoToHome() {
        // Sets TitleScreen as the target for the intermediate loader scene, whose name depends on
        // the platform.
        GlobalStorage.Instance.LoaderIntermediateSceneName = "TitleScreen";
        
        if (Platforms.IsiOS) {
            Application.LoadLevel("LoaderIntermediateiOS");
        } else {
            Application.LoadLevel("LoaderIntermediateAndroid");         
        }   
    }

    private void GoToGame()
    {
        IAPManager.Instance.UnbindService();
        
        // A cached or scene-found controller is reused; the game scene is loaded additively only
        // when none exists.
        if ( primaryController == null )
        {
            primaryController = FindObjectOfType( typeof( PrimaryController ) ) as PrimaryController;
        }

		if ( primaryController == null )
		{
		    menuCam.gameObject.SetActive( false );
	        loadingMessage.SetActive( true ); 
            // Objects from the additive load are looked up one frame later in
            // WaitFrameAndFinishLoad.
            Application.LoadLevelAdditive( "PrimaryGame" ); 
            StartCoroutine( WaitFrameAndFinishLoad() );
		}
		else
		{ 
			menuCam.gameObject.SetActive( false );
			primaryController.gameObject.SetActive( true );
			primaryController.Setup();
			// The menu switches itself off, and its OnDisable then removes the button handlers.
			gameObject.SetActive( false );    			
		}
    }
    
    private IEnumerator WaitFrameAndFinishLoad()
    {
        yield return null;
  	    primaryController = FindObjectOfType( typeof( PrimaryController ) ) as PrimaryController;
  	    // Gives the new controller a reference back to this menu before the menu deactivates.
  	    primaryController.primaryMenu = this;
	    gameObject.SetActive( false );    			
    }
    
    /// <summary>
    /// The integer values double as page indices and step order: Engagement 0, Stats 1, Store 2,
    /// Game 3.
    /// </summary>
    public enum PageTypes {
        Unset = -1,
        Engagement,
        Stats,
        Store,
        Game
    };
    
    private void OpenBank()
    {
        // The bank, thank-you and leaderboard buttons act only on the Store page; on other pages
        // they just log.
        if(currPage == PageTypes.Store)
        {
        pages[ (int)currPage ].GetComponent<StorePage>().OpenBank();
        }
        else
            {
            Debug.Log("Going to Bank From This Page Is Unsupported");
        }
    }
    
    private void OpenThankYou() 
    {
        if(currPage == PageTypes.Store)
        {
            this.pages[ (int)currPage ].GetComponent<StorePage>().OpenThankYou();
        }
        else
        {
            Debug.Log("Going to ThankYou From This Page Is Unsupported");
        }
    }
    
    private void OpenLeaderboards()
    {
        if(currPage == PageTypes.Store)
        {
            this.pages[ (int)currPage ].GetComponent<StorePage>().OpenLeaderboards();
        }
        else
        {
            Debug.Log("Going to Leaderboards From This Page Is Unsupported");
        }

    }
    
    private void EquipDefaultAvatar()
    {
        // Always uses the Store page's StorePage, whatever page is current. Expired gear is
        // checked, defaults are set up and restored, and then the selected gear item from
        // inventory is shown as the active gear.
        StorePage storePage = pages[ (int)PageTypes.Store ].GetComponent<StorePage>(  );
        storePage.CheckAllGearForExpired();
        storePage.SetupDefaultGear();
        storePage.RevertToDefaultGear();
        storePage.activeGearTimeRemaining.SetActiveGear( GlobalStorage.Instance.InventoryMaster.GetGroupByType( InventoryGroupTypes.Gear ).GetSelectedInventoryItem() );
    }
    
    //set off a callback that will be displayed when returning to the current page
    private void NewRankAchieved()
    {
        // Passes the old and new rank so the store can flag unlocked items; prevPlayerRank still
        // holds the old value at this point.
        pages[ (int)PageTypes.Store ].GetComponent<StorePage>().FlagItemUnlocks( prevPlayerRank, PlayerStats.Instance.PlayerRank );
    }
}
