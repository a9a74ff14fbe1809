using UnityEngine;

// Sets the textmesh via reference through the key provided
// This is intentionally quickanddirty so only one needs to be placed at a time
// Clients of this class are expected to implement an easy to use interface to communicate to this class
// If this class is attached to an object, it will automatically set the text in Awake
public class LocalizeTextMesh : MonoBehaviour
{
	public TextMesh textMesh;
	public tk2dTextMesh tk2dTextMesh;
	public tk2dTextMesh tk2dTextMesh2;
	
	public string localizationCategoryKey;
	public string localizationTextKey;
    public enum CaseTypes { Default, Upper, Lower };
	
	/// <summary>
	/// Not serialized and never changed here, so the text is always uppercased.
	/// </summary>
	private CaseTypes caseType = CaseTypes.Upper;
	
	void Awake()
	{
		SetText();
	}
	
	public void SetText()
	{
		string str = LocalizationManager.GetText(localizationCategoryKey, localizationTextKey);
		
		if (caseType == CaseTypes.Upper)
		{
			str = str.ToUpper();
		}
		else if (caseType == CaseTypes.Lower)
		{
			str = str.ToLower();
		}
						
		if (textMesh != null)
		{
			textMesh.text = str;
		}
		
		if (tk2dTextMesh != null)
		{
			this.tk2dTextMesh.text = str;
			// The tk2d mesh is only rebuilt when Commit is called.
			this.tk2dTextMesh.Commit();
		}
		
		if (tk2dTextMesh2 != null)
		{
			this.tk2dTextMesh2.text = str;
			this.tk2dTextMesh2.Commit();
		}
	}
}
