/*
 * Shows a purchase offer as a cost, an optional localised "for" label and a result, each formatted
 * by currency type and written into text meshes. Init stores the values and fills every text.
 * UpdatePrice later changes only the cost, either formatting it here or taking a ready-made string
 * from the caller.
 */
using UnityEngine;

public class PurchaseBtn : MonoBehaviour
{
    public MenuButton menuBtn;
    public InventoryItemTypes type;
    public tk2dTextMesh costTextMesh;
    public tk2dTextMesh resultTextMesh;
    public tk2dTextMesh forTextMesh;
    private float cost;
    private CurrencyTypes costCurrencyType;

    private float result;
    private CurrencyTypes resultCurrencyType;
    private string purchaseType;

    public float Cost { get { return cost; } }
    public CurrencyTypes CostCurrencyType { get { return costCurrencyType; } }
    public float Result { get { return result; } }
    public CurrencyTypes ResultCurrencyType { get { return resultCurrencyType; } }
    public string PurchaseType { get { return purchaseType; } }

    /// <summary>
    /// Shared by all buttons and loaded in the first Awake; string.Empty marks it as not yet
    /// loaded.
    /// </summary>
    private static string forStr = string.Empty;

    public GameObject resultContainer;
    public GameObject costContainer;

    void Awake()
    {
        if(forStr == string.Empty)
        {
            forStr = LocalizationManager.GetText("General-For").ToUpper();
        }
    }

    public void Init( float cost, CurrencyTypes costCurrencyType, float result, CurrencyTypes resultCurrencyType, string purchaseType )
    {
        this.cost = cost;
        this.costCurrencyType = costCurrencyType;
        this.result = result;
        this.resultCurrencyType = resultCurrencyType;
        this.purchaseType = purchaseType;

        this.costTextMesh.text = GetFormattedText( Cost, CostCurrencyType );
        // Commit is called after each text change so the mesh is rebuilt with the new text.
        this.costTextMesh.Commit();
        
        // The "for" label is optional per button.
        if(forTextMesh != null)
        {
        	this.forTextMesh.text = forStr;
        	this.forTextMesh.Commit();
        }

        this.resultTextMesh.text = GetFormattedText( Result, ResultCurrencyType );
        this.resultTextMesh.Commit();
    }

    public void UpdatePrice( float cost )
    {
        this.cost = cost;
        UpdateDisplayPrice(GetFormattedText( Cost, CostCurrencyType ));
    }

    /// <summary>
    /// Stores the numeric cost but displays the given text as is, so the two can differ.
    /// </summary>
    public void UpdatePrice( float cost, string formattedCost )
    {
        this.cost = cost;
        UpdateDisplayPrice(formattedCost);
    }
    
    public void UpdateDisplayPrice(string formattedCost)
    {
        this.costTextMesh.text = formattedCost;
        this.costTextMesh.Commit();
    }

    public string GetFormattedText( float value, CurrencyTypes currencyType )
    {
        // Real currency uses the current culture's currency format. Other currencies use grouped
        // digits without decimals, so 1500 shows as 1,500 under an English culture.
        if ( currencyType == CurrencyTypes.Real )
        {
            return string.Format( "{0:C}" , value );
        }
        else
        {
            return string.Format( "{0:n0}" , value );
        }
    }
}
