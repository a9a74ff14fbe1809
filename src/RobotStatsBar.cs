/*
 * Shows one enemy type's kill challenge on the stats screen: progress toward the kills needed for
 * the current kill rank, plus that rank's hard-currency reward. Init loads the saved rank and kill
 * count, draws the bar and parks it off to the side at x 3. RunFanfare then slides the bar in and
 * adds this game's kills. For each rank threshold reached, it plays the congratulation and reward
 * animation, credits the reward and advances the rank. The saved rank and leftover kills are
 * written only when the sequence ends, and ranks past the end of the table show a completed bar.
 */
using UnityEngine;
using System.Collections;

public class RobotStatsBar : MonoBehaviour {
    

    public Enemy.EnemyTypes enemyType;
    public Transform bar;
    public tk2dTextMesh rewardTextMesh;
    public tk2dTextMesh ratioTextMesh;

    public GameObject rewardSplat;
    public Transform playersHardCurrencyInHUD;
    public StatsPageFanfare statsPageFanfare;
    
    private Vector3 barStartingPos = new Vector3();
    /// <summary>
    /// Kills needed for enemyKillRank; 0 once the last rank is done.
    /// </summary>
    private int numOfKillsToCompleteRank = 0;
    /// <summary>
    /// Kills counted toward the current rank only; the remainder carries over as thresholds are
    /// passed.
    /// </summary>
    private int totalEnemyKillsAtCurrentKillRank = 0;
    /// <summary>
    /// Start value for the ratio text scroll; reset to 0 after each completed rank.
    /// </summary>
    private int previousEnemyKillsAtCurrentKillRank = 0;
    private EnemyKillsRewardsObject enemyInfoObj;
    private int enemyKillRank;
    private Vector3 originalRewardSplatPos = new Vector3(); 
    
    public void Init()
    {           
        rewardSplat.gameObject.SetActive( true );
        
        originalRewardSplatPos = rewardSplat.transform.position;
        barStartingPos = transform.localPosition;

        Vector3 offscreenPos = barStartingPos;
        // The bar starts off to the side, and RunFanfare tweens it back to barStartingPos.
        offscreenPos.x = 3.0f;
        transform.localPosition = offscreenPos;
        
        totalEnemyKillsAtCurrentKillRank = SaveData.GetTotalEnemyKillsAtCurrentKillRank( enemyType );
        this.previousEnemyKillsAtCurrentKillRank = this.totalEnemyKillsAtCurrentKillRank;
        enemyKillRank = SaveData.GetEnemyKillRank(enemyType);
        enemyInfoObj = GlobalStorage.Instance.GeneralData.GetEnemyKillsRewardsObjectByEnemyType( enemyType );
        numOfKillsToCompleteRank = 0;
        // Example: thresholds {10, 25}, rank 0 and 4 saved kills draw 0.4 of the bar, the text
        // 4/10 and the rank 0 reward.
        if(enemyKillRank < enemyInfoObj.killsPerRewardRank.Length)
        {
            numOfKillsToCompleteRank = enemyInfoObj.killsPerRewardRank[enemyKillRank];
            ManualSetInfo(this.totalEnemyKillsAtCurrentKillRank/(float)numOfKillsToCompleteRank, this.totalEnemyKillsAtCurrentKillRank + "/" + numOfKillsToCompleteRank, "" + enemyInfoObj.rewardsPerRewardRank[enemyKillRank].value);
        }
        else
        {
            CompleteBar();
        }
    }
    

    
    public IEnumerator RunFanfare()
    {
        Go.to( transform, 0.1f, new TweenConfig().localPosition( barStartingPos ).setEaseType( EaseType.BackInOut ) );
        yield return new WaitForSeconds( 0.1f );
        // Adds the kills from the finished game for this enemy type.
        this.totalEnemyKillsAtCurrentKillRank += GameStats.instance.EnemyKillCounts[ (int)enemyType ];
        if(enemyKillRank < enemyInfoObj.killsPerRewardRank.Length)
        {
            numOfKillsToCompleteRank = enemyInfoObj.killsPerRewardRank[enemyKillRank];
            // Each pass pays out one rank and keeps the remainder. Example: with thresholds {10,
            // 25}, 4 saved kills plus 30 new gives 34, and rank 0 is paid, leaving 24; 24 is below
            // 25, so the bar ends at 0.96. With 40 new kills, 44 leaves 34, rank 1 is paid,
            // leaving 9, and the end of the table breaks out of the loop with a completed bar.
            while ( this.totalEnemyKillsAtCurrentKillRank >= numOfKillsToCompleteRank )
            {           
                this.totalEnemyKillsAtCurrentKillRank -= numOfKillsToCompleteRank;
                // Fills the bar and scrolls the ratio up to the threshold; the total has already
                // been reduced, so SetPercentComplete targets the threshold for a full bar.
                yield return StartCoroutine( SetPercentComplete( 1.0f ) );
                previousEnemyKillsAtCurrentKillRank = 0;
            
                statsPageFanfare.challengeCongrats.SetActive( true );
                Vector3 newPos = transform.localPosition;
                newPos.z -= 0.5f;
                statsPageFanfare.challengeCongrats.transform.localPosition = newPos;
                statsPageFanfare.challengeCongrats.transform.localScale = Vector3.zero;
                AudioManager.Instance.Play( statsPageFanfare.robotBarComplete );
                Go.to( statsPageFanfare.challengeCongrats.transform, 0.3f, new TweenConfig().scale(1).setEaseType( EaseType.QuadOut ) );
                yield return new WaitForSeconds( 1.0f );
                Go.to( statsPageFanfare.challengeCongrats.transform, 0.1f, new TweenConfig().scale(0).setEaseType( EaseType.QuadIn ) );
                // The reward splat swells, then shrinks while flying to the HUD hard-currency
                // position; afterwards it is put back and rescaled for the next rank.
                Go.to( rewardSplat.transform, 0.3f, new TweenConfig().scale(1.5f).setEaseType( EaseType.QuadOut ) );
                
                yield return new WaitForSeconds( 0.3f );
                Go.to( rewardSplat.transform, 0.3f, new TweenConfig().scale( 0.2f ).setEaseType( EaseType.BackIn ) );
                
                Vector3 hardCurrencyHudPosition = playersHardCurrencyInHUD.position;
                hardCurrencyHudPosition.z -= 0.2f;
                Go.to( rewardSplat.transform, 0.3f, new TweenConfig().position( hardCurrencyHudPosition ).setEaseType( EaseType.QuadIn ) );
                
                yield return new WaitForSeconds( 0.35f );
                statsPageFanfare.challengeCongrats.gameObject.SetActive( false );                
                rewardSplat.transform.position = originalRewardSplatPos;
                rewardSplat.transform.localScale = Vector3.one;
                
                // Currency is credited only after the animation finishes, using the reward of the
                // rank just completed, since enemyKillRank has not advanced yet.
                PlayerStats.Instance.IncTotalHardCurrency( (int)enemyInfoObj.rewardsPerRewardRank[enemyKillRank].value, false );
                
                //LOCALYTICS
                System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
                // The analytics event records the enemy type, the completed rank and its reward.
                dict.Add("Robot Type", this.enemyType.ToString());
                dict.Add("Challenge Rank", this.enemyKillRank.ToString());
                dict.Add("Reward", enemyInfoObj.rewardsPerRewardRank[enemyKillRank].value.ToString()+" Bonds");
                
                LocalyticsManager.RobotKillChallengeEvent(dict);
                
                enemyKillRank++;
                if(enemyKillRank < enemyInfoObj.killsPerRewardRank.Length)
                {
                    numOfKillsToCompleteRank = enemyInfoObj.killsPerRewardRank[enemyKillRank];
                }
                else
                {
                    numOfKillsToCompleteRank = 0;
                    break;
                }
                // Empties the bar and both texts before the next rank is filled.
                ManualSetInfo(0, string.Empty, string.Empty);
            }
        
            if(enemyKillRank < enemyInfoObj.killsPerRewardRank.Length)
            {
                yield return StartCoroutine( SetPercentComplete( this.totalEnemyKillsAtCurrentKillRank/(float)numOfKillsToCompleteRank ) );            
                AudioManager.Instance.Play( statsPageFanfare.robotBarAppear );
            }
            else
            {
                CompleteBar();
            }
        }
        else
        {
            CompleteBar();
        }
        // Rank and leftover kills are saved only here, at the end of the sequence.
        SaveData.SetEnemyKillRank(enemyType, enemyKillRank);
        SaveData.SetTotalEnemyKillsAtCurrentKillRank( enemyType, this.totalEnemyKillsAtCurrentKillRank );
        yield return new WaitForSeconds( 0.1f );
    }
    
    private void CompleteBar()
    {
        ManualSetInfo(1.0f, LocalizationManager.GetText("General-CompleteMessage").ToUpper(), string.Empty);
        this.rewardSplat.gameObject.SetActive(false);
    }

    public void ManualSetInfo(float percent, string ratioText, string rewardText)
    {
        this.bar.localScale = new Vector3( percent, bar.localScale.y, bar.localScale.z );
        this.ratioTextMesh.text = ratioText;
        this.ratioTextMesh.Commit();
        this.rewardTextMesh.text = rewardText;
        this.rewardTextMesh.Commit();   
    }

    private IEnumerator SetPercentComplete( float percent )
    {
        int destValue = totalEnemyKillsAtCurrentKillRank;
   

        // The scroll target never exceeds the threshold, and a full percent always targets it.
        if ( destValue > this.numOfKillsToCompleteRank )
        {
            destValue = this.numOfKillsToCompleteRank;
        }
        else if ( percent >= 1.0f )
        {
            destValue = this.numOfKillsToCompleteRank;
        }
        if (this.previousEnemyKillsAtCurrentKillRank != destValue)
        {
            // The scroll runs alongside the bar and is not waited on; it lasts the bar sound's
            // length minus 0.4 seconds.
            StartCoroutine(GeneralUtils.ScrollNumberByTime( this.previousEnemyKillsAtCurrentKillRank, destValue, this.ratioTextMesh, "/"+this.numOfKillsToCompleteRank, statsPageFanfare.robotBarAppear.length-0.4f)  );           
            this.rewardTextMesh.text = ""+enemyInfoObj.rewardsPerRewardRank[this.enemyKillRank].value;
            rewardTextMesh.Commit();
        }
        else
        {
            this.ManualSetInfo(percent, destValue + "/" + this.numOfKillsToCompleteRank, ""+enemyInfoObj.rewardsPerRewardRank[this.enemyKillRank].value);
        }
        
        // The bar eases toward percent by 12 × deltaTime per frame and stops once within 0.01 of
        // it; a bar already at or past percent returns at once.
        while( bar.localScale.x < percent )
        {
            if ( bar.localScale.x >= percent - 0.01f )
            {
                yield break;
            }

            Vector3 newScale = new Vector3( percent, 1, 1 );
            bar.localScale = Vector3.Lerp( bar.localScale, newScale, 12.0f * Time.deltaTime );
            yield return null;

        }
    }
}
