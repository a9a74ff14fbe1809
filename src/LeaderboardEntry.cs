/*
 * Shows one leaderboard row. Rank, name and score are held in fields and drawn to the two text
 * meshes only when RefreshDisplay runs, which happens through SetAndUpdate or Init. Setting the
 * properties or calling Highlight on its own changes nothing on screen until then.
 */
using UnityEngine;

public class LeaderboardEntry : MonoBehaviour
{
    public tk2dTextMesh playerName;
    public tk2dTextMesh score;

    int m_iRank = 0;
    string m_sName = null;
    int m_iScore = 0;

    Color m_color = Color.white;
    
    public int Rank
    {
        get
        {
            return m_iRank;
        }
        set
        {
            m_iRank = value;
        }
    }
    
    public string Name
    {
        get
        {
            return m_sName;
        }
        set
        {
            m_sName = value;
        }
    }
    
    public int Score
    {
        get
        {
            return m_iScore;
        }
        set
        {
            m_iScore = value;
        }
    }
    
    /// <summary>
    /// Only records the colour, magenta when highlighted and white otherwise; RefreshDisplay later
    /// applies it to both meshes.
    /// </summary>
    public void Highlight(bool bHighlight)
    {
        if (bHighlight)
        {
            m_color = Color.magenta;
        }
        else
        {
            m_color = Color.white;
        }        
    }

    /// <summary>
    /// Hide and Show switch only the two text objects, not this entry's own GameObject.
    /// </summary>
    public void Hide()
    {
        playerName.gameObject.SetActive(false);
        score.gameObject.SetActive(false);
    }
    
    public void Show()
    {
        playerName.gameObject.SetActive(true);
        score.gameObject.SetActive(true);
    }

    void RefreshDisplay()
    { 
        // The row reads as rank, a dot and the name in upper case; for example, rank 7 with
        // "player" becomes "7. PLAYER".
        string strName = m_iRank.ToString() + ". " + m_sName;
        string strScore = m_iScore.ToString();
        
        playerName.text = strName.ToUpper();
        playerName.color = m_color; 
        playerName.Commit();

        score.text = strScore.ToUpper();
        score.color = m_color;
        score.Commit();
    }

    public void SetAndUpdate(int rank, string name, int score, bool highlight)
    {
        m_iRank = rank;
        m_sName = name;
        m_iScore = score;
        Highlight(highlight);

        RefreshDisplay();
    }

    public void Init()
    {
        RefreshDisplay();
    }
}    
