/*
 * Reacts to presses routed in by MenuButtonManager and reports them as C# events and as optional
 * SendMessage calls on functionTarget. Buttons can form a chain through parentBtn, found from the
 * transform hierarchy or set by hand. Presses, touch updates and releases are passed up that
 * chain, and a parent raises its own down events for a child's press only when
 * registerPressFromChildren is set. Release raises up, clicked and release events and plays a
 * click sound; Exit raises only up events and mutes the sound of the next Release.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour 
{
	public GameObject functionTarget;
	public string OnDownFunctionName = string.Empty;
	public string OnUpFunctionName = string.Empty;
	public string OnClickedFunctionName = string.Empty;
	public string OnReleaseFunctionName = string.Empty;

	[SerializeField]
	private bool isChildOfAnotherMenuBtn;	
	public bool registerPressFromChildren;

	private bool isPressed;
	private TouchCustom touch;

	private MenuButton parentBtn;

	public bool overrideSound;
	public AudioClip clipToOverride;
	/// <summary>
	/// Set by Exit so that the following Release skips ClickSound; Release always clears it.
	/// </summary>
	private bool cancelSound;

	public event System.Action OnDown;
	public event System.Action OnUp;
	public event System.Action OnClicked;
	public event System.Action OnRelease;
	
	public event System.Action<MenuButton> OnDownMenuButton;
	public event System.Action<MenuButton> OnUpMenuButton;
	public event System.Action<MenuButton> OnClickedMenuButton;
	public event System.Action<MenuButton> OnReleaseMenuButton;	
	
	void Awake()
	{
		if(isChildOfAnotherMenuBtn)
		{
			UpdateMenuParent();
		}
	}

	public bool IsPressed{ get{ return isPressed; } }
	public TouchCustom Touch{ get{ return touch; } }
	public MenuButton ParentBtn{ get{ return parentBtn; } }

	public void UpdateMenuParent()
	{
		parentBtn = GetParentMenuButton();
	}

	public void ManuallySetMenuParent(MenuButton parentMenuBtn)
	{
		parentBtn = parentMenuBtn;
	}

	public void RemoveMenuParent()
	{
		parentBtn = null;
	}

	public void Press(TouchCustom touch)
	{
		Press(touch, null);
	}

	/// <summary>
	/// sentFromChild is non-null when the press is forwarded from a child. The touch is stored even
	/// when the button is already pressed, and the press is forwarded to the parent even when this
	/// component is disabled or ignores its children.
	/// </summary>
	public void Press(TouchCustom touch, MenuButton sentFromChild)
	{
		this.touch = touch;
		if(!isPressed)
		{			
			if(registerPressFromChildren || sentFromChild==null)
			{
				if(enabled)
				{
					isPressed = true;
					if(OnDown != null)
						OnDown();	
					
					if(OnDownMenuButton != null)
						OnDownMenuButton(this);
					
					if(OnDownFunctionName != string.Empty)
					{										
						// RequireReceiver makes Unity log an error if no component on
						// functionTarget has the named method.
						functionTarget.SendMessage(OnDownFunctionName, SendMessageOptions.RequireReceiver);	
					}	
				}
			}

			if(parentBtn != null)
			{
				parentBtn.Press(touch, this);		
			}
		}
	}

	public void UpdateTouch(TouchCustom touch)
	{
		this.touch = touch;

		if(parentBtn != null)
		{
			parentBtn.UpdateTouch(touch);	
		}
	}

	/// <summary>
	/// Only a pressed button raises up and clicked events; release events, forwarding to the parent
	/// and the sound run on every call.
	/// </summary>
	public void Release()
	{					
		if(isPressed)
		{
			isPressed = false;
			
			if(OnUp != null)
				OnUp();		
			if(OnUpMenuButton != null)
				OnUpMenuButton(this);
				
			if(OnUpFunctionName != string.Empty)
			{										
				functionTarget.SendMessage(OnUpFunctionName, SendMessageOptions.RequireReceiver);	
			}


			if(OnClicked != null)
				OnClicked();
			if(OnClickedMenuButton != null)
				OnClickedMenuButton(this);
			
			if(OnClickedFunctionName != string.Empty)
			{										
				functionTarget.SendMessage(OnClickedFunctionName, SendMessageOptions.RequireReceiver);	
			}
		}
		
		if(OnRelease != null)
			OnRelease();
		if(OnReleaseMenuButton != null)
			OnReleaseMenuButton(this);
			
		if(OnReleaseFunctionName != string.Empty)
		{										
			functionTarget.SendMessage(OnReleaseFunctionName, SendMessageOptions.RequireReceiver);	
		}

		if(parentBtn != null)
		{
			parentBtn.Release();
		}

		if(!cancelSound)
		{
			ClickSound();
		}
		
		cancelSound = false;		
	}
	
	/// <summary>
	/// Receives the button now under the pointer. A pressed button exits unless that button is
	/// itself or one of its descendants, then passes the check upward; an unpressed button just
	/// passes it up.
	/// </summary>
	public void CurrentOverMenuButton(MenuButton overMenuButton)
	{
		if(overMenuButton != this)
		{
			if(isPressed)
			{
				bool isChildOfSentBtn = CheckIsMenuButtonChildOfMe(overMenuButton);

				if(!isChildOfSentBtn)
				{
					Exit();		
				

					if(parentBtn != null)
					{
						parentBtn.CurrentOverMenuButton(overMenuButton);	
					}
				}
				
			}
			else
			{
				//pass up to parent to check for exit	
				if(parentBtn != null)
				{
					parentBtn.CurrentOverMenuButton(overMenuButton);
				}
			}
		}
	}

	/// <summary>
	/// Walks the parentBtn links starting at btn's parent; returns true when this button appears in
	/// the chain, and false for a null btn.
	/// </summary>
	private bool CheckIsMenuButtonChildOfMe(MenuButton btn)
	{
		MenuButton checkMenuBtn = null;
		bool isChild = false;
		if(btn != null)
		{
			checkMenuBtn = btn.parentBtn;		
		}
		
		while(checkMenuBtn != null)
		{		
			if(checkMenuBtn == this)
			{
				isChild = true;
				break;
			}
			
			checkMenuBtn = checkMenuBtn.parentBtn;
		}

		return isChild;
	}

	public void Exit()
	{
		if(isPressed)
		{		
			cancelSound = true;
			isPressed = false;
			
			if(OnUp != null)
				OnUp();
			if(OnUpMenuButton != null)
				OnUpMenuButton(this);
			
			if(OnUpFunctionName != string.Empty)
			{										
				functionTarget.SendMessage(OnUpFunctionName, SendMessageOptions.RequireReceiver);	
			}
		}
	}

	/// <summary>
	/// Returns the nearest ancestor with a MenuButton, starting at the parent transform, or null
	/// when there is none.
	/// </summary>
	private MenuButton GetParentMenuButton()
	{
		Transform checkTransform = transform.parent;
		while(checkTransform != null)
		{
			MenuButton menuButton = checkTransform.GetComponent<MenuButton>();
			if(menuButton != null)
			{
				return menuButton;
			}
			
			checkTransform = checkTransform.parent;
		}

		return null;
	}

	/// <summary>
	/// Raises down, up, clicked and release in that order, without changing isPressed, forwarding
	/// to a parent or playing a sound.
	/// </summary>
	public void SimulateClick()
	{
		if(OnDown != null)
			OnDown();
		if(OnDownMenuButton != null)
			OnDownMenuButton(this);
			
		if(OnDownFunctionName != string.Empty)
		{										
			functionTarget.SendMessage(OnDownFunctionName, SendMessageOptions.RequireReceiver);	
		}						
						
		if(OnUp != null)
			OnUp();
		if(OnUpMenuButton != null)
			OnUpMenuButton(this);
			
		if(OnUpFunctionName != string.Empty)
		{										
			functionTarget.SendMessage(OnUpFunctionName, SendMessageOptions.RequireReceiver);	
		}
		
		
		if(OnClicked != null)
			OnClicked();
		if(OnClickedMenuButton != null)
			OnClickedMenuButton(this);
			
		if(OnClickedFunctionName != string.Empty)
		{										
			functionTarget.SendMessage(OnClickedFunctionName, SendMessageOptions.RequireReceiver);	
		}

		if(OnRelease != null)
			OnRelease();
		if(OnReleaseMenuButton != null)
			OnReleaseMenuButton(this);
			
		if(OnReleaseFunctionName != string.Empty)
		{										
			functionTarget.SendMessage(OnReleaseFunctionName, SendMessageOptions.RequireReceiver);	
		}
	}

	/// <summary>
	/// With overrideSound set and no clip assigned, nothing plays.
	/// </summary>
	public void ClickSound()
	{
		if(overrideSound)
		{
			if(clipToOverride != null)
			{
				AudioManager.Instance.Play(clipToOverride);
			}
		}
		else
		{
			AudioManager.Instance.Play(MenuSounds.Instance.pressButton);
		}
	}
}
