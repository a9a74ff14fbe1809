/*
 * Shows the hard and soft currency counts and the player's rank with a progress bar, refreshing
 * from PlayerStats events while enabled. Init writes the counts directly, and later currency
 * events scroll each count from its displayed value to the new total.
 */
using UnityEngine;

public class RankCurrencyDisplay : MonoBehaviour
{
    public tk2dTextMesh hardCurrencyCountTextMesh;
    public tk2dTextMesh softCurrencyCountTextMesh;

    public tk2dTextMesh rankTextMesh;
    public Transform progressBarTransform;

    public MenuButton openBankBtn;

    private string rankStr;
    
    void Awake()
    {
        // The localised rank label is loaded in Awake, so UpdateRank must not run before it.
        rankStr = LocalizationManager.GetText( "General-Rank" ).ToUpper();
    }
    
    public void Init()
    {
        ManualUpdateCurrency();
        UpdateRank();        
    }

    void OnEnable()
    {
        PlayerStats.OnTotalCurrencyChange += UpdateCurrency;
        PlayerStats.OnRankProgressChange += UpdateRank;
    }

    void OnDisable()
    {
        PlayerStats.OnTotalCurrencyChange -= UpdateCurrency;
        PlayerStats.OnRankProgressChange -= UpdateRank;
    }
    
    private void ManualUpdateCurrency()
    {
        // Stops any running scroll coroutines first so they cannot overwrite the values written
        // here.
        StopAllCoroutines();
        this.hardCurrencyCountTextMesh.text = PlayerStats.Instance.TotalHardCurrency.ToString();
        this.hardCurrencyCountTextMesh.Commit();
        
        this.softCurrencyCountTextMesh.text = PlayerStats.Instance.TotalNuts.ToString();
        this.softCurrencyCountTextMesh.Commit();        
    }

    private void UpdateCurrency()
    {
        int oldValue = 0;
        // The displayed text is parsed as the start of the scroll, so it must stay a plain
        // integer; an empty mesh gets the total written directly.
        if(hardCurrencyCountTextMesh.text != string.Empty)
        {
             oldValue = int.Parse(this.hardCurrencyCountTextMesh.text);
            StartCoroutine(GeneralUtils.ScrollNumber(oldValue, PlayerStats.Instance.TotalHardCurrency, this.hardCurrencyCountTextMesh, string.Empty ));
        }
        else
        {
            this.hardCurrencyCountTextMesh.text = "" + PlayerStats.Instance.TotalHardCurrency;
            this.hardCurrencyCountTextMesh.Commit();
        }

        if(softCurrencyCountTextMesh.text != string.Empty)
        {
            oldValue = int.Parse(this.softCurrencyCountTextMesh.text);
            StartCoroutine(GeneralUtils.ScrollNumber(oldValue, PlayerStats.Instance.TotalNuts, this.softCurrencyCountTextMesh, string.Empty ));
        }
        else
        {
            this.softCurrencyCountTextMesh.text = "" + PlayerStats.Instance.TotalNuts;
            this.softCurrencyCountTextMesh.Commit();
        }
        
    }
    
    private void UpdateRank()
    {
        float rankAmountRequired = PlayerStats.Instance.GetTotalRankPointRequiredForNextRank();
        // Progress is points over the requirement, so 30 of 120 gives an x scale of 0.25. A
        // requirement of zero or less shows a full bar and avoids dividing by zero.
        if ( rankAmountRequired > 0)
        {
            float percent = PlayerStats.Instance.RankPointTowardsNextRank / rankAmountRequired;
            this.progressBarTransform.localScale = new Vector3( percent, 1, 1 );
        }
        else
        {
            this.progressBarTransform.localScale = new Vector3( 1, 1, 1 );
        }
        this.rankTextMesh.text =  rankStr + ": " + PlayerStats.Instance.PlayerRank;
        this.rankTextMesh.Commit();
    }
    
}
