/*
 * Makes toggleBtns act as a single choice: turning one on switches the others off and raises
 * OnChange with the group.
 */
using UnityEngine;

public class ToggleButtonGroup : MonoBehaviour 
{
	public ToggleButton[] toggleBtns;
	public ToggleButton initSelectedToggleButton;

	private ToggleButton currSelectedToggleButton;
	
	public event System.Action<ToggleButtonGroup> OnChange;

	public ToggleButton CurrSelectedToggleButton{ get{ return currSelectedToggleButton; } }	

	void Awake()
	{
		foreach(ToggleButton toggleBtn in toggleBtns)
		{
			if(toggleBtn == initSelectedToggleButton)
			{
				toggleBtn.IsOn = true;
			}
			else
			{
				toggleBtn.IsOn = false;
			}
			
			toggleBtn.IsInToggleGroup = true;
			
			// Subscribed after the initial IsOn values are set, so those changes do not reach
			// ButtonToggle.
			toggleBtn.OnToggle += ButtonToggle;
		}

		currSelectedToggleButton = initSelectedToggleButton;
	}

	void ButtonToggle(ToggleButton toggleButton)
	{		
		if(toggleButton.IsOn)
		{
			if(toggleButton != currSelectedToggleButton)
			{
				currSelectedToggleButton = toggleButton;
				
				foreach(ToggleButton toggleBtn in toggleBtns)
				{
					if(toggleBtn != toggleButton)
					{
						// Each button switched off here raises OnToggle back into this method,
						// which ignores it because its IsOn is false.
						toggleBtn.IsOn = false;
					}
				}
			
				if(OnChange != null)
					OnChange(this);
			}
		}
	}
}
