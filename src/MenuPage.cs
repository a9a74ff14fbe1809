/*
 * Base menu page that connects its optional next and previous buttons to the owning PrimaryMenu
 * while the page is open. OpenPage subscribes and ClosePage unsubscribes, so calls to them must be
 * paired. Both return 0, and subclasses may override them.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour {
	
	public MenuButton nextBtn;
	public MenuButton prevBtn;
	
	private PrimaryMenu primaryMenu;
	
	public PrimaryMenu PrimaryMenu
	{
		get
		{
			return primaryMenu;
		}
		set
		{
			primaryMenu = value;
		}
	}
	
	void Awake () {
	
	}
	
	protected void GoToNextPage()
	{	
		primaryMenu.GoToNextPage();
	}
	
	private void GoToPrevPage()
	{	
		primaryMenu.GoToPrevPage();
	}
	
	public virtual float ClosePage() 
	{
		if(nextBtn != null)
		{
			nextBtn.OnClicked -= GoToNextPage;
		}
		
		if(prevBtn != null)
		{
			prevBtn.OnClicked -= GoToPrevPage;
		}
		
		return 0;
	}
	
	public virtual float OpenPage () 
	{
		if(nextBtn != null)
		{
			nextBtn.OnClicked += GoToNextPage;
		}
		
		if(prevBtn != null)
		{
			prevBtn.OnClicked += GoToPrevPage;
		}
		
		return 0;
	}
}
