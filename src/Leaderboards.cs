/*
 * Shows up to nine leaderboard rows, filled by Init from rows generated inside this class. Any row
 * past the entry count is hidden. With no entries at all, every row is hidden and a localized
 * offline message appears instead. The title text is set once in Start.
 */
using UnityEngine;

public class Leaderboards : MonoBehaviour
{
    public tk2dTextMesh titleText;

    public tk2dTextMesh noDataText;

    public LeaderboardEntry[] entries;
    
    int iNumEntries = 0;
    int iIndexOfCurrentPlayer = 0;

    /// <summary>
    /// The three parallel arrays are sized 9 to match this value. entries must also hold at least
    /// this many rows, because the loops index up to it.
    /// </summary>
    int iMaxEntries = 9;
    int[] iRanks = new int[9];
    string[] sNames = new string[9];
    int[] iScores = new int[9];
    
    /// <summary>
    /// Produces nine consecutive ranks starting at 42130, with scores falling by 2 from 32. For
    /// example, index 4 gets rank 42134 and score 24 and is marked as the current player.
    /// </summary>
    void Dummy_FetchLeaderboardData()
    {
        for (int i=0; i<iMaxEntries; i++)
        {
            iRanks[i] = 0;
            sNames[i] = string.Empty;
            iScores[i] = 0;
        }
        
        iNumEntries = iMaxEntries;
        iIndexOfCurrentPlayer = 4;
        
        int iStartRank = 42130;
        int iStartScore = 32;
        
        for (int i=0; i<iMaxEntries; i++)
        {
            iRanks[i] = iStartRank + i;
            if (i == iIndexOfCurrentPlayer)
            {
                sNames[i] = "YourNameHere";
            }
            else
            {
                sNames[i] = "RobotShooter" + i;
            }
            iScores[i] = iStartScore - (i * 2);
        }
    }

    void RefreshLeaderboardData()
    {
        if (iNumEntries > 0)
        {
            for (int i=0; i<iNumEntries; i++)
            {
                bool bHighlight = false;
                // Only the row at iIndexOfCurrentPlayer is drawn in the highlight colour.
                if (i == iIndexOfCurrentPlayer) 
                {
                    bHighlight = true;
                }

                entries[i].SetAndUpdate(iRanks[i], sNames[i], iScores[i], bHighlight);
            }
            
            noDataText.gameObject.SetActive(false);
            
            for (int i=iNumEntries; i<iMaxEntries; i++)
            {
                entries[i].Hide();
            }            
        }
        else
        {
            // no entries
            for (int i=0; i<iMaxEntries; i++)
            {
                entries[i].Hide();
            }
            
            noDataText.gameObject.SetActive(true);            
            noDataText.text = LocalizationManager.GetText("Leaderboards", "Leaderboards_OfflineText").ToUpper();
            noDataText.Commit();
            
        }
    }

    void Start ()
    {
        titleText.text = LocalizationManager.GetText("Leaderboards", "Leaderboards_Header").ToUpper();
        titleText.Commit();
    }
       
    
    public void Init()
    {
        // Load static leaderboard data.
        Dummy_FetchLeaderboardData();
        
        RefreshLeaderboardData();
    }
}    
