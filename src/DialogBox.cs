using UnityEngine;
using System;

/// <summary>
/// Modal dialog box with a title, a description and OK / Cancel buttons. OK answers
/// OnSelection(true), Cancel answers OnSelection(false); hiding the box is left to the caller
/// (DialogSystem).
/// </summary>
public class DialogBox : MonoBehaviour
{
	/// <summary>
	/// Uniform scale of the description text; the same value DialogSystem passes by default.
	/// </summary>
	public const float DEFAULT_DESCRIPTION_FONT_SCALE = 0.9f;
	
	public tk2dTextMesh titleTextMesh;
	public tk2dTextMesh descriptionTextMesh;
	
	public MenuButton okBtn;
	public tk2dTextMesh okBtnTextMesh;
	public MenuButton cancelBtn;
	public tk2dTextMesh cancelBtnTextMesh;
	
	public event Action<bool> OnSelection;
	
	/// <summary>
	/// Buttons are optional: the variant boxes without buttons leave them unset.
	/// </summary>
	void OnEnable()
	{
		SetupEvents();
	}
	
	void OnDisable()
	{
		if(okBtn != null)
		{
			okBtn.OnClicked -= OkSelected;
		}
		
		if(cancelBtn != null)
		{
			cancelBtn.OnClicked -= CancelSelected;
		}
	}
	
	/// <summary>
	/// Hooks the buttons up. Also called by DialogSystem for a custom box before it is shown, so
	/// each handler is removed before it is added and is never attached twice.
	/// </summary>
	public void SetupEvents()
	{
		if(okBtn != null)
		{
			okBtn.OnClicked -= OkSelected;
			okBtn.OnClicked += OkSelected;
		}
		
		if(cancelBtn != null)
		{
			cancelBtn.OnClicked -= CancelSelected;
			cancelBtn.OnClicked += CancelSelected;
		}
	}
	
	/// <summary>
	/// Writes the title and the description at the default description scale; the buttons are
	/// left as they are.
	/// </summary>
	public virtual void InfoUpdate(string title, string description)
	{
		UpdateTexts(title, description, DEFAULT_DESCRIPTION_FONT_SCALE);
	}
	
	/// <summary>
	/// Writes the texts and button labels; an empty cancel text hides the Cancel button.
	/// </summary>
	public void InfoUpdate(string title, string description, string ok, string cancel, float descriptionFontScale)
	{
		UpdateTexts(title, description, descriptionFontScale);
		
		if(okBtnTextMesh != null)
		{
			okBtnTextMesh.text = ok;
			okBtnTextMesh.Commit();
		}
		
		bool hasCancel = !string.IsNullOrEmpty(cancel);
		
		if(cancelBtnTextMesh != null && hasCancel)
		{
			cancelBtnTextMesh.text = cancel;
			cancelBtnTextMesh.Commit();
		}
		
		if(cancelBtn != null)
		{
			cancelBtn.gameObject.SetActive(hasCancel);
		}
	}
	
	private void UpdateTexts(string title, string description, float descriptionFontScale)
	{
		if(titleTextMesh != null)
		{
			titleTextMesh.text = title;
			titleTextMesh.Commit();
		}
		
		if(descriptionTextMesh != null)
		{
			descriptionTextMesh.text = description;
			descriptionTextMesh.scale = new Vector3(descriptionFontScale, descriptionFontScale, descriptionFontScale);
			descriptionTextMesh.Commit();
		}
	}
	
	private void OkSelected()
	{
		if(OnSelection != null)
		{
			OnSelection(true);
		}
	}
	
	private void CancelSelected()
	{
		if(OnSelection != null)
		{
			OnSelection(false);
		}
	}
}
