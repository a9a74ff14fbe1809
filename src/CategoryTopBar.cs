using UnityEngine;

/// <summary>
/// Header bar of a store category: a back button, which StorePage listens to, and the category
/// title.
/// </summary>
public class CategoryTopBar : MonoBehaviour
{
	public MenuButton backBtn;
	public tk2dTextMesh titleTextMesh;
	
	public void SetTitle(string title)
	{
		titleTextMesh.text = title;
		titleTextMesh.Commit();
	}
	
	public void HideTitle()
	{
		titleTextMesh.gameObject.SetActive(false);
	}
	
	public void ShowTitle()
	{
		titleTextMesh.gameObject.SetActive(true);
	}
}
