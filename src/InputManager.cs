using UnityEngine;

/// <summary>
/// Turns touches into lane changes, jumps, slide kicks and weapon fire. The left half of the screen
/// moves and the right half fires.
/// </summary>
public class InputManager : MonoBehaviour {
	private const float SWIPE_VERTICAL_MIN_VELOCITY = 2.0f;
	private const float SWIPE_HORIZONTAL_MIN_VELOCITY = 3.0f;
	private const string BUTTON_ACTIVATION_METHOD_NAME = "Activate";
	
	public PlayerController playerController;
	public PrimaryController primaryController;
	public Camera uiCamera;
	private int leftFingerID = -1;
	
	private bool leftSwipeRecorded = false;

    //if the user presses for more than a certain time, don't swap lanes
	private bool leftJumpRecorded = false;
	/// <summary>
	/// ADJUST: How long the user holds the left finger down before we assume they want to jump and not swipe.
	/// </summary>
    public float maxTimeDownToJump = 0.1f;
    private float leftFingerDownTime = 0f;

	private bool useTouchControlsOnly = true;

    /// <summary>
    /// keep track of if a button is being touched so we can ignore swipes
    /// </summary>
	private int buttonTouchFingerID = -1;
	
	private int menuLayerMask;
	private int secondaryFireUILayerMask;
	
	void Start()
	{
		menuLayerMask = LayerMaskHelper.OnlyIncluding( new int[]{ LayerMask.NameToLayer("UI") } );
		secondaryFireUILayerMask = LayerMaskHelper.OnlyIncluding( new int[]{ LayerMask.NameToLayer("SecondaryFireUI") } );
	}

	public void Clear()
	{
		leftFingerID = -1;
		leftSwipeRecorded = false;
		leftJumpRecorded = false;
		leftFingerDownTime = 0f;
		buttonTouchFingerID = -1;
	}

    /// <summary>
    /// ADJUST: we lock out user input until their finger is up. This prevents a finger that was down before
    /// a level from causing issues. So, some possible scenarios:
    /// 1) User clicks button that loads level. 
    /// 2) User clicks button w/i menu that loads another menu.
    /// 
    /// These both are used to case the case where you are holding/pressing a button that loads something AND
    /// the case where you click a button that loads something. Clicking still counts as causing this is you
    /// don't click and unclick on the screen quickly. Without clicking, touch controls won't be activated
    /// and could be on from the Menu loading. We must also account for the possibility of a mouse click.
    /// </summary>
    private static bool lockUntilFingerUpOrNoFingers = false;
    

	// Update is called once per frame
	public void ManualUpdate () {
		
		MainGameInput();
		
	}

    public static void SetLockUntilFingerUpOrNoFingers()
    {
        lockUntilFingerUpOrNoFingers = true;
    }

    public static void ClearTouchLock()
    {
        lockUntilFingerUpOrNoFingers = false;
    }

    void MainGameInput()
    {
        // Once any touch is seen, touch mode latches on and stays on.
        if (useTouchControlsOnly == true)
        {
            MainGameTouchControls();
        }
        else if (Input.touches.Length > 0)
        {
            useTouchControlsOnly = true;
            MainGameTouchControls();
        }

        // Escape only opens the pause menu while the UI camera is enabled.
        if (Input.GetKeyDown(KeyCode.Escape) && uiCamera.enabled)
		{
			primaryController.uiController.StartPauseMenu();
		}
	}

    /// <summary>
    /// Main game controls for touch based devices
    /// NOTE: CRITICIAL in order to debug performance you must use this function because it's 
    /// what's actually used on iOS/Android, which are most user's devices. Another note is that
    /// Input.touches probably does a lot of heap memory allocation, cause you see this when deep profiling:
    /// (Area KEY: Blue = C#, Red = Native, Cyan = Rendering, Yellow = Physics, Grey = GC)
    /// 
    /// 
    /// </summary>
	void MainGameTouchControls()
	{
		bool leftFingerAliveAndOnLeftSide = false;
		bool leftFingerAliveAndOnLeftSideFrameStart = false;
		
		bool leftPartOfScreenActivated = false;//needed because left finger might still be down but not doing anything and we don't want to reset the controls
		bool rightPartOfScreenActivated = false;
		bool rightPartOfScreenBeganTouching = false;
		bool rightPartOfScreenHitMenuLayer = false;
		bool rightPartOfScreenHitMenuLayerBegan = false;
		
		bool hitButtonCurTouch = false;

        if (lockUntilFingerUpOrNoFingers == true)
        {
            // The method returns even on the frame the lock clears, so input resumes on the
            // following frame.
            if (Input.touchCount == 0)
            {
                //keep locked out until ALL fingers are reset to prevent a finger lifting up-down from
                //within an quickly mashed UI from causing an accidental UI trigger (it happened once)
                lockUntilFingerUpOrNoFingers = false;
            }

            //no code gets run while locked out
            return;
        }


        foreach(UnityEngine.Touch touchBasic in Input.touches)
		{
            TouchCustom touch = new TouchCustom(touchBasic);
			if(touch.phase == TouchPhase.Began)
			{
				//check if one of these touches was the button (prevents push a button + swipe)
				if(CheckButtonTouch(touch))
				{
					hitButtonCurTouch = true;
					buttonTouchFingerID = touch.fingerId;//quit recording buttons being pressed after the first button push because that means a swipe maybe
					continue;
				}
			}
			else if(buttonTouchFingerID >= 0 && touch.fingerId == buttonTouchFingerID)
			{
				//its the same finger that triggered a button to be clicked, it appears to be alive, but not yet an ended touch so keep track of the fact that a button was pushed
				hitButtonCurTouch = true;
				if(touch.phase == TouchPhase.Ended)
				{
					buttonTouchFingerID = -1;
				}
				continue;
			}

			// Left half means x below half the width, e.g. x < 568 on a 1136-pixel-wide screen.
			if((touch.position.x / (float)Screen.width) < 0.5f)
			{

				//Left side screen touch code here
				if(!leftPartOfScreenActivated && !leftSwipeRecorded && !leftJumpRecorded && (leftFingerID < 0 || leftFingerID == touch.fingerId))
				{
					if(leftFingerID < 0) 
					{
						//must be a new touch (not an old touch)
						leftFingerDownTime = 0f;
					}
					leftPartOfScreenActivated = true;
					leftFingerID = touch.fingerId;//tell the state change code not to flip states
					leftFingerAliveAndOnLeftSide = true;
					
					
					// Accumulates frame time while the same finger stays tracked. This is what
					// decides tap-versus-hold.
					leftFingerDownTime += Time.deltaTime;

                    //HACK for some reason android/iOS return 0 for dpi a lot..
                    //adjust default: based on the iphone 4 (most common device)
                    float curDpi = Screen.dpi;
                    if (curDpi == 0)
                    {
                        curDpi = 137.14285f;
                    }

                    // Speed in inches per second, e.g. 300 px in 0.05 s at 150 dpi gives 2 in /
                    // 0.05 s = 40. Zero deltaTime divides to infinity or NaN, which the deltaTime
                    // > 0 checks below discard.
                    float swipesPerSecondY = Mathf.Abs(touch.deltaPosition.y) / curDpi / touch.deltaTime;
                    float swipesPerSecondX = Mathf.Abs(touch.deltaPosition.x) / curDpi / touch.deltaTime;
                    bool isValidBaseSwipeVertical = touch.deltaTime > 0f && swipesPerSecondY > SWIPE_VERTICAL_MIN_VELOCITY;
                    // Horizontal swipes only count to the right (positive x).
                    bool isValidBaseSwipeHorizontal = touch.deltaTime > 0f && swipesPerSecondX > SWIPE_HORIZONTAL_MIN_VELOCITY && touch.deltaPosition.x > 0;

                    if(isValidBaseSwipeVertical && isValidBaseSwipeHorizontal)
                    {
                        //uh oh we felt both, only allow the one that was stronger
                        if( (Mathf.Abs(swipesPerSecondY) - SWIPE_VERTICAL_MIN_VELOCITY) > (Mathf.Abs(swipesPerSecondX) - SWIPE_HORIZONTAL_MIN_VELOCITY) )
                        {
                            isValidBaseSwipeHorizontal = false;
                        }
                        else
                        {
                            isValidBaseSwipeVertical = false;
                        }
                    }

                    if (isValidBaseSwipeVertical)
                    {
                        LaneChangeSwipe(touch.deltaPosition.y > 0);
                        leftSwipeRecorded = true;
                    }
                    else if (isValidBaseSwipeHorizontal)
                    {
                        // If the slide kick is refused, no swipe is recorded, so the same finger
                        // can try again on the next frame.
                        leftSwipeRecorded = SlideKickPress();
                    }
                    else
                    {
                        //if the touch ends, even if we didn't register a left or right swipe, this counts as a jump
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            // A release under 1 s counts as a jump. A hold longer than
                            // maxTimeDownToJump jumps once while still down, and leftJumpRecorded
                            // blocks repeats.
                            if (leftFingerDownTime < 1.0f)
                            {
                                JumpUnPress();
                            }
                        }
                        else if(leftFingerDownTime > maxTimeDownToJump)
                        {
                            JumpUnPress();
                            leftJumpRecorded = true;
                        }
					}
					
				}else if(!leftPartOfScreenActivated && leftFingerID >= 0 && leftFingerID == touch.fingerId)
				{
					//this finger should still be considered alive but not doing anything..
					leftFingerAliveAndOnLeftSide = true;
				}
			}
			else
			{
				//Right side screen touch code here
			    RaycastHit hit;
				// A hit on the secondary-fire UI selects secondary fire, and anything else on the
				// right side is primary fire. The Began flags reflect the last matching touch in
				// the loop.
				if ( Physics.Raycast(uiCamera.ScreenPointToRay(touch.position), out hit, uiCamera.farClipPlane, secondaryFireUILayerMask))
				{
					//UI Menu or other kind of hit detected
					rightPartOfScreenHitMenuLayer = true;
					rightPartOfScreenHitMenuLayerBegan = (touch.phase == TouchPhase.Began);
				}
				else
				{
					//if both left click and a menu item are touched, we just assume user wants to fire w/o checking for menu items
					rightPartOfScreenActivated = true;
					rightPartOfScreenBeganTouching = (touch.phase == TouchPhase.Began);
				}
				
			}
			
			
			//check for up state change and reset state of left part of screen if needed
			if(leftFingerID == touch.fingerId && touch.phase == TouchPhase.Ended)
			{
				leftFingerID = -1;
				leftSwipeRecorded = false;
				leftJumpRecorded = false;
				leftFingerDownTime = 0f;
			}
		}//end foreach
		

		
		// The tracked left finger was not seen on the left this frame, e.g. it slid right or
		// vanished without an Ended phase, so left state is reset.
		if(!leftPartOfScreenActivated && !leftFingerAliveAndOnLeftSide)
		{
			//the finger has totally ended it's touches, reset left finger
			leftFingerID = -1;
			leftSwipeRecorded = false;
			leftJumpRecorded = false;
			leftFingerDownTime = 0f;
		}

		// Primary fire wins when one right touch hits the secondary UI and another does not.
		if(rightPartOfScreenActivated)
		{
			if(!playerController.IsPrimaryWeaponSelected)
			{
				playerController.SelectPrimaryWeapon();
			}
			PrimaryFirePress(rightPartOfScreenBeganTouching);
		}
		else if(rightPartOfScreenHitMenuLayer)
		{
			if(playerController.IsPrimaryWeaponSelected)
			{
				playerController.SelectSecondaryWeapon();
			}
			SecondaryFirePress(rightPartOfScreenHitMenuLayerBegan);
		}
		else
		{
			NoFirePress();
		}

		// Toggles only when the stance and left-side activity differ, keeping them in step.
		if(leftPartOfScreenActivated != playerController.IsMovementActionReadyStance)
		{
			playerController.ToggleMovementActionReadyStance();
		}

        // The button finger disappeared without an Ended phase, so it stops being tracked.
        if(hitButtonCurTouch == false && buttonTouchFingerID >= 0)
		{
			buttonTouchFingerID = -1;
		}
	}

    /// <summary>
    /// This is the control code for the game for Windows standalone.
    /// NOTE: The problem with Input.GetKeyDown() is that if the key is being held for a while,
    /// it will still return a valid key press (to make holding down an a etc work to make a player move forward,
    /// for instance.)
    /// 
    /// Right now I'm only doing key up detection for jump. There are workarounds for most, if not all, keys,
    /// but it gets tough to make them all work nicely.
    /// </summary>
	void MainGameKeyboardControls()
	{
		if(lockUntilFingerUpOrNoFingers)
		{
            // Holding the left mouse button keeps the lock on. Releasing it clears the lock, but
            // this frame still returns.
            if (Input.GetMouseButton(0))
            {
                //allow left mouse button, if down, to keep lockUntilFingerUpOrNoFingers = true;
            }
            else
            {
                lockUntilFingerUpOrNoFingers = false;
            }

		    return;
            
		}

		
		if (Input.GetMouseButtonDown(0))
		{
			CheckButtonTouch(new TouchCustom(TouchPhase.Began, TouchCustom.MOUSE_POINTER_FINGER_ID, Input.mousePosition, Vector2.zero, 0f) );
		}
		
		if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) )
		{
			LaneChangeSwipe(true);
		}
		else if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) )
		{
			LaneChangeSwipe(false);
		}

		if(Input.GetKey(KeyCode.LeftShift))
		{
			if(!playerController.IsPrimaryWeaponSelected)
			{
				playerController.SelectPrimaryWeapon();
			}
			PrimaryFirePress(Input.GetKeyDown(KeyCode.LeftShift) );
		}
		else if(Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.Z) )
		{
			if(playerController.IsPrimaryWeaponSelected)
			{
				playerController.SelectSecondaryWeapon();
			}
			SecondaryFirePress(Input.GetKeyDown(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.Z) );
		}
		else
		{
			NoFirePress();
		}

		// Space down readies the stance and space up performs the jump.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			JumpPress();
		}
		

		if(Input.GetKeyUp(KeyCode.Space))
		{
			JumpUnPress();
		}
		
		if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) )
		{
			SlideKickPress();
		}
		
		
		//DEBUG: server junk remove when possible
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			playerController.SwitchToAnySecondaryWeapon(9);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha2))
		{
			playerController.SwitchToAnySecondaryWeapon(0);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha3))
		{
			playerController.SwitchToAnySecondaryWeapon(1);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha4))
		{
			playerController.SwitchToAnySecondaryWeapon(2);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha5))
		{
			playerController.SwitchToAnySecondaryWeapon(3);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha6))
		{
			playerController.SwitchToAnySecondaryWeapon(4);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha7))
		{
			playerController.SwitchToAnySecondaryWeapon(5);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha8))
		{
			playerController.SwitchToAnySecondaryWeapon(6);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha9))
		{
			playerController.SwitchToAnySecondaryWeapon(7);
		}
		else if(Input.GetKeyDown (KeyCode.Alpha0))
		{
			playerController.SwitchToAnySecondaryWeapon(8);
		}
		else if(Input.GetKeyDown (KeyCode.O))
		{
			//DEBUG testing feature to speed up game time temporarily when testing, will also play song at this speed
			DebugSpeedTime();
		}
		//DEBUG: server junk remove when possible
		if(Input.GetKeyDown (KeyCode.G) && playerController.IsMovementActionReadyStance)
		{
			playerController.DeactivateMovementActionReadyStance();
		}
		else if(Input.GetKeyDown (KeyCode.G))
		{
			playerController.ActivateMovementActionReadyStance();
		}
		if(Input.GetKeyDown (KeyCode.L))
		{
			GameStats.instance.DebugGoUpToNextLevel();
		}
		if(Input.GetKeyDown (KeyCode.N))
		{
			GameStats.instance.AddNuts(1000);
		}
	}
	
	/// <summary>
	/// This checks for a hit in the right side of the UI portion of the screen
	/// </summary>
	/// <returns><c>true</c>, if button touch occured, <c>false</c> otherwise.</returns>
	/// <param name="touch">Touch.</param>
	bool CheckButtonTouch(TouchCustom touch)
	{
		Ray ray = uiCamera.ScreenPointToRay(touch.position);
		RaycastHit hit;
		
		bool hitButtonCurTouch = false;
		// hit objects in UI
		if(Physics.Raycast(ray, out hit, uiCamera.farClipPlane, menuLayerMask) && uiCamera.enabled == true)
		{
			if(hit.collider.tag == "PowerupButton")
			{
				primaryController.uiController.ActivatePowerupMenu();
			}
			else
			{
				ItemUIClicked(hit.collider.transform);
			}
			hitButtonCurTouch = true;
		}
		return hitButtonCurTouch;
	}
	
	/// <summary>
	/// This is how we interact with a "button."
	/// </summary>
	/// <param name="item">Item.</param>
	void ItemUIClicked(Transform item)
	{
		// DontRequireReceiver means objects without an Activate method are silently ignored.
		item.SendMessage(BUTTON_ACTIVATION_METHOD_NAME, SendMessageOptions.DontRequireReceiver);
	}
	
	void LaneChangeSwipe(bool isUp)
	{
		playerController.ChangeLanes(isUp);
	}
	
	void PrimaryFirePress(bool isBegan)
	{
		playerController.PrimaryWeaponFire(isBegan);
	}
	
	void SecondaryFirePress(bool isBegan)
	{
		playerController.SecondaryWeaponFire(isBegan);
	}
	
	void NoFirePress()
	{
		playerController.NoWeaponFire();
	}
	
	/// <summary>
	/// This means the button is down and we're getting ready to move!
	/// </summary>
	void JumpPress()
	{
		playerController.ActivateMovementActionReadyStance();
	}
	
	/// <summary>
	/// Once the button is up we're super engaged into jumping, sliding, etc
	/// </summary>
	void JumpUnPress()
	{
		// The stance is dropped before Jump is called.
		playerController.DeactivateMovementActionReadyStance();
		playerController.Jump();
	}
	
	/// <summary>
	///HACK - important to call SlideKickStop() DisableCollision() complement so player stops kicking 
	/// </summary>
	bool SlideKickPress()
	{
		return playerController.SlideKick();
	}
	
	void DebugSpeedTime()
	{
		TimeManager.SetDebugSpeed();
	}
}
