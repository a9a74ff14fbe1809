/*
 * Holds one list entry's data and a selection flag that clicks on its menuBtn toggle. A
 * non-toggleable item can be selected by a click but never deselected by one.
 */
using UnityEngine;

public class ListItemController : MonoBehaviour 
{
	public MenuButton menuBtn;

	private bool isSelected;
	public bool isToggleable = true;

	private object dataObj;

	public float defaultHeight = 0.09f; 

	public object DataObj{ get{ return dataObj; } }

	public bool IsSelected{ get{ return isSelected; } }

	/// <summary>
	/// For example, 0.09 × a local y scale of 2 gives 0.18.
	/// </summary>
	public float CalculatedHeight{ get{ return defaultHeight * transform.localScale.y; } }

	void OnEnable()
	{
		menuBtn.OnClicked += ButtonClicked;
	}

	void OnDisable()
	{
		menuBtn.OnClicked -= ButtonClicked;
	}	

	public void ButtonClicked()
	{
		if(!isToggleable)
		{
			if(!isSelected)
			{
				ToggleSelection();
			}
		}
		else
		{
			ToggleSelection();
		}
	}

	public virtual void ToggleSelection()
	{
		isSelected = !isSelected;
	}

	public virtual void PopulateData(object dataObj)
	{
		this.dataObj = dataObj;

	}
}
