/*
 * Shows the end-of-outing results screen. When the page opens, the outing's nut total and level
 * are compared with the saved records, the outing's kill XP is added to the player's rank points,
 * an analytics event is sent and everything is saved to disk. The fanfare then plays as a
 * coroutine. Rank and progress values are captured before and after the rank-point increase so the
 * fanfare can animate the change. The skip button speeds up time until the fanfare ends, and the
 * continue button appears only after it finishes and leads to the next page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StatsPage : MenuPage
{
    // outing
    public tk2dTextMesh nutTotalTextMesh;
    public tk2dTextMesh levelTotalTextMesh;
    public tk2dTextMesh bestNutsTotalTextMesh;
    public tk2dTextMesh bestLevelTotalTextMesh;
    public GameObject newBestNutsContainer;
    public GameObject prevBestNutsContainer;
    public GameObject newBestLevelContainer;
    public GameObject prevBestLevelContainer;

    // ranks
    public tk2dTextMesh currRankTextMesh;
    public tk2dTextMesh nextRankTextMesh;
    public Transform rankBarHighlight;

    public MenuButton continueBtn;
    public MenuButton skipStatsFanfareBtn;

    private int rankPointsProgress;
    public StatsPageFanfare fanfare;
    /// <summary>
    /// Set false when RunFanfare starts and true when it finishes; it gates CloseOut in the
    /// continue handler and the time-scale change in the skip handler.
    /// </summary>
    private bool isFanfareComplete;
    private bool wasSkipButtonPressed;
    /// <summary>
    /// Read in CloseOut: a stats-closed ad call is made only when more than adShowInterval seconds
    /// of real time have passed since lastAdShowTime.
    /// </summary>
    private float lastAdShowTime;
    private float adShowInterval;
    /// <summary>
    /// True when adding the outing's rank points changed PlayerRank; read from outside through
    /// WasNewRankAchieved.
    /// </summary>
    private bool wasNewRankAchieved;
	
	public bool  WasNewRankAchieved
	{
		get
		{
			return this.wasNewRankAchieved;
		}
	}
    
    void Awake()
    {
        // Hide to start
        skipStatsFanfareBtn.gameObject.SetActive(false);
    }

   /// <summary>
   /// Init runs after the base class has opened the page; the returned value is always 0.
   /// </summary>
   public override float OpenPage()
   {
   	  base.OpenPage();
   	  Init();
   	  return 0;
   }

	private void Init()
	{
		//Reinit this value since we can return to the Stats page multiple times in a success session.
		wasNewRankAchieved = false;

		// Important for this flag to be false
		GameStats.instance.StatsComplete = false;

		// Hide to start
		continueBtn.gameObject.SetActive(false);
		skipStatsFanfareBtn.gameObject.SetActive(true);

		// compare with prev records
		int prevOutingTotalNutsRecord = SaveData.GetOutingTotalNutsRecord();
		int prevOutingLvlRecord = SaveData.GetOutingHighestLevelRecord();

		// collect outing stats
		int currOutingTotalNuts = GameStats.instance.NutsTotal;
		int killXPTotal = GameStats.instance.KillXPTotal;
		int currOutingLvl = GameStats.instance.ProgressLevel;

		// collect rank & progress bar stats
		int prevPlayerRank = PlayerStats.Instance.PlayerRank;
		bool wasRecordOutingTotalNuts = false;
		bool wasRecordOutingLvl = false;
		// Progress is a fraction toward the next rank, e.g. 30 of 120 points gives 0.25; it stays
		// 1 when the required total is 0 or less, which also avoids dividing by zero.
		float prevRankProgress = 1f;
		int totalRankPointsReq = PlayerStats.Instance.GetTotalRankPointRequiredForNextRank();
		if (totalRankPointsReq > 0)
		{
			prevRankProgress = (float)PlayerStats.Instance.RankPointTowardsNextRank / (float)totalRankPointsReq;
		}

		// check for record flags
		if (currOutingTotalNuts > prevOutingTotalNutsRecord)
		{
			SaveData.SetOutingTotalNutsRecord(currOutingTotalNuts);
			wasRecordOutingTotalNuts = true;
		}
		if (currOutingLvl > prevOutingLvlRecord)
		{
			SaveData.SetOutingHighestLevelRecord(currOutingLvl);
			wasRecordOutingLvl = true;
		}

		// update player stats
		int rankPoints = 0;
		rankPoints += killXPTotal;
		print("rankPoints: " + rankPoints);
		int prevRank = PlayerStats.Instance.PlayerRank;
		// Rank and progress are read again after the increase; a gain that passes the next
		// threshold shows up as a different PlayerRank and sets wasNewRankAchieved.
		PlayerStats.Instance.IncreaseRankPoints(rankPoints, false);
		int currPlayerRank = PlayerStats.Instance.PlayerRank;
		float currRankProgress = 1f;
		int totalRankPointsRequired = PlayerStats.Instance.GetTotalRankPointRequiredForNextRank();
		if (totalRankPointsRequired > 0)
		{
			currRankProgress = (float)PlayerStats.Instance.RankPointTowardsNextRank / (float)totalRankPointsRequired;
		}
		if (currPlayerRank != prevRank)
		{
			wasNewRankAchieved = true;
		}
		// Localytics
		OutingAnalytics(rankPoints);
 
		// increment outing count
		SaveData.IncPlaythroughCount();
		// Save
		SaveData.ForceSaveToDisk();

		// get max rank
		int maxRank = PlayerStats.Instance.TotalNumberOfRanks + 1;

		// display fanfare
		wasSkipButtonPressed = false;
		// Each Init adds one subscription to each button; ContinueButtonClicked removes both.
		continueBtn.OnClicked += ContinueButtonClicked;
		skipStatsFanfareBtn.OnClicked += SkipStatsFanfareBtnClicked;
		// The previous rank and progress fill the fanfare's "curr" parameters and the new ones its
		// "next" parameters, so the animation runs from before to after.
		StartCoroutine(RunFanfare(	currOutingTotalNuts, wasRecordOutingTotalNuts, prevOutingTotalNutsRecord,
									currOutingLvl, wasRecordOutingLvl, prevOutingLvlRecord,
									prevPlayerRank, prevRankProgress,
									currPlayerRank, currRankProgress, 
									maxRank, rankPoints));
	}


    /// <summary>
    /// Waits for the fanfare component's own coroutine to finish, then swaps the skip button for
    /// the continue button and, if skip was pressed, restores the regular time scale that the skip
    /// handler changed.
    /// </summary>
    IEnumerator RunFanfare( int currOutingTotalNuts, bool wasRecordOutingTotalNuts, int recordOutingTotalNuts, 
                            int currOutingLvl, bool wasRecordOutingLvl, int recordOutingLvl, 
                            int currPlayerRank, float currPercentTowardsNextRank, int nextPlayerRank, float nextPercentTowardsNextRank, 
                            int maxRank, int rankPoints)
    {
        isFanfareComplete = false;

        yield return StartCoroutine(
        fanfare.RunFanfare(currOutingTotalNuts, wasRecordOutingTotalNuts, recordOutingTotalNuts, 
		                   currOutingLvl, wasRecordOutingLvl, recordOutingLvl, 
		                   currPlayerRank, currPercentTowardsNextRank, nextPlayerRank, 
		                   nextPercentTowardsNextRank, maxRank, rankPoints) );

		isFanfareComplete = true;
        
        skipStatsFanfareBtn.gameObject.SetActive(false);
        continueBtn.gameObject.SetActive(true);
        if (wasSkipButtonPressed)
        {
            TimeManager.SetRegularTimeScale();
        }
    }

    
    /// <summary>
    /// Both handlers are removed on the first click; CloseOut runs only once the fanfare has
    /// finished.
    /// </summary>
    void ContinueButtonClicked()
    {
        // remove handler
        continueBtn.OnClicked -= ContinueButtonClicked;
        skipStatsFanfareBtn.OnClicked -= SkipStatsFanfareBtnClicked;
        if(isFanfareComplete)
        {
            CloseOut();
        }
    }


    /// <summary>
    /// Hides itself and records the press; the faster menu time scale is applied only while the
    /// fanfare is still running, and RunFanfare resets it when done.
    /// </summary>
    void SkipStatsFanfareBtnClicked()
    {
        skipStatsFanfareBtn.gameObject.SetActive(false);
		wasSkipButtonPressed = true;
		if(!isFanfareComplete)
    	{
        	TimeManager.SetFastMenuTimeScale();
    	}
    }
	
	/// <summary>
	/// Moves to the next page first; on mobile it then notifies the ad manager at most once per
	/// adShowInterval of real time. The timestamp updates even when no ad manager instance exists.
	/// </summary>
	void CloseOut()
    {
        GoToNextPage();
        if(Platforms.IsMobile)
        {
            bool force = false;
            if(!force && Time.realtimeSinceStartup - lastAdShowTime > adShowInterval)
            {
                if(AdManager.Instance)
                {
                    AdManager.Instance.StatsScreenClosed();
                }
                lastAdShowTime = Time.realtimeSinceStartup;
            }
        }
    }
    
    /// <summary>
    /// Builds string attributes from the outing's stats and the rank points earned, and sends them
    /// as one outing-complete analytics event.
    /// </summary>
    void OutingAnalytics(int rankPoints)
    {
        Dictionary<string, string> attrDict = new Dictionary<string, string>();
        attrDict.Add("Outing duration", GameStats.instance.OutingDuration.ToString());
        attrDict.Add("Level achieved", GameStats.instance.ProgressLevel.ToString());
        attrDict.Add("Rank points earned", rankPoints.ToString());
        attrDict.Add("Nuts earned", GameStats.instance.NutsTotal.ToString());
        attrDict.Add("Robots killed", GameStats.instance.RobotsKilled.ToString());
        LocalyticsManager.OutingCompleteEvent(attrDict);
    }
}
