using UnityEngine;

/// <summary>
/// Credits page of the title scene. TitleScreen slides it on screen and calls Open, which fills
/// the texts; its back button returns through TitleScreen.CloseCreditsScreen.
/// </summary>
public class CreditsPage : MonoBehaviour
{
	/// <summary>
	/// Header keys in the order of headerTextMeshes.
	/// </summary>
	private static readonly string[] HEADER_KEYS = 
	{
		LocalizationKeys.CREDITS.HEADER1,
		LocalizationKeys.CREDITS.HEADER2,
		LocalizationKeys.CREDITS.HEADER3,
		LocalizationKeys.CREDITS.HEADER4,
		LocalizationKeys.CREDITS.HEADER5,
		LocalizationKeys.CREDITS.HEADER6,
		LocalizationKeys.CREDITS.HEADER7A,
		LocalizationKeys.CREDITS.HEADER7B,
		LocalizationKeys.CREDITS.HEADER7C,
		LocalizationKeys.CREDITS.HEADER8,
		LocalizationKeys.CREDITS.HEADER9,
		LocalizationKeys.CREDITS.HEADER10,
		LocalizationKeys.CREDITS.HEADER11,
		LocalizationKeys.CREDITS.HEADER12
	};
	
	public tk2dTextMesh titleTextMesh;
	
	/// <summary>
	/// One text mesh per header key, in key order; extra meshes or keys are left out.
	/// </summary>
	public tk2dTextMesh[] headerTextMeshes;
	
	public MenuButton backBtn;
	
	/// <summary>
	/// Looked up in the scene when left unset.
	/// </summary>
	public TitleScreen titleScreen;
	
	void OnEnable()
	{
		backBtn.OnClicked += BackToOptions;
	}
	
	void OnDisable()
	{
		backBtn.OnClicked -= BackToOptions;
	}
	
	public void Open()
	{
		SetText(titleTextMesh, LocalizationKeys.CREDITS.TITLE);
		
		for(int i=0; i<headerTextMeshes.Length && i<HEADER_KEYS.Length; i++)
		{
			SetText(headerTextMeshes[i], HEADER_KEYS[i]);
		}
	}
	
	public void Close()
	{
		if(titleTextMesh != null)
		{
			titleTextMesh.gameObject.SetActive(false);
		}
		
		foreach(tk2dTextMesh textMesh in headerTextMeshes)
		{
			if(textMesh != null)
			{
				textMesh.gameObject.SetActive(false);
			}
		}
	}
	
	private void SetText(tk2dTextMesh textMesh, string key)
	{
		if(textMesh != null)
		{
			textMesh.text = LocalizationManager.GetText(key).ToUpper();
			textMesh.Commit();
			textMesh.gameObject.SetActive(true);
		}
	}
	
	private void BackToOptions()
	{
		if(titleScreen == null)
		{
			titleScreen = FindObjectOfType(typeof(TitleScreen)) as TitleScreen;
		}
		
		if(titleScreen != null)
		{
			titleScreen.CloseCreditsScreen();
		}
	}
}
