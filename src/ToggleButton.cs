/*
 * Shows onStateGO or offStateGO to match an on/off flag that clicks on menuBtn flip, and raises
 * OnToggle on each change.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour 
{
	public MenuButton menuBtn;
	public GameObject offStateGO;
	public GameObject onStateGO;

	private bool isOn;
	private bool isInToggleGroup;
	
	public event System.Action<ToggleButton> OnToggle;

	public bool IsOn
	{
		get
		{
			return isOn;
		}

		set
		{
			// Assigning the current value does nothing and raises no event.
			if(isOn != value)
			{
				isOn = value;
				SetState();
				
				if(OnToggle != null)
					OnToggle(this);
			}
		}
	}

	public bool IsInToggleGroup
	{
		get
		{
			return isInToggleGroup;
		}

		set
		{
			isInToggleGroup = value;
		}
	}

	void Start()
	{
		SetState();
	}

	void OnEnable()
	{
		menuBtn.OnClicked += ButtonClicked;
	}

	void OnDisable()
	{
		menuBtn.OnClicked -= ButtonClicked;
	}	

	void ButtonClicked()
	{
		// Inside a group, a click on a button that is already on is ignored, so a click cannot
		// turn a grouped button off.
		if( !isOn || !isInToggleGroup )
		{
			isOn = !isOn;
			SetState();
			
			if(OnToggle != null)
				OnToggle(this);
		}
	}

	void SetState()
	{
		// onStateGO is shown while on and offStateGO while off.
		if(offStateGO != null)
			offStateGO.SetActive(!isOn);

		if(onStateGO != null)
			onStateGO.SetActive(isOn);
	}
}
