/*
 * Turns each frame's touch or mouse input into one TouchCustom, raycasts it through
 * menuButtonCamera and drives the single tracked MenuButton. A new touch presses the button it
 * hits, movement updates that button and checks whether the pointer has left it, and an end or a
 * loss of input releases it. Mouse input is read only when there are no touches and is given a
 * fixed finger id. DisableInputs pauses every manager at once.
 */
using UnityEngine;

public class MenuButtonManager : MonoBehaviour 
{
	public Camera menuButtonCamera;
	public LayerMask raycastLayerMask = -1;

	/// <summary>
	/// Static, so a pause applies to all instances.
	/// </summary>
	private static bool menuInputEnabled = true;
	private static float enableInputTime;

	private MenuButton pressedBtn;
	private TouchCustom firstPressedBtnTouch;

	private MenuButton hitMenuButton;

	private TouchCustom primaryTouch = new TouchCustom();
	private TouchCustom secondaryTouch = new TouchCustom();
	private TouchCustom resultTouch = new TouchCustom();

	void Update()
	{
		if(menuInputEnabled)
		{
			CheckInputs();
		}
		else
		{
			if(Time.time > enableInputTime)
			{
				menuInputEnabled = true;
			}
		}
	}

	/// <summary>
	/// Inputs resume on the first Update after duration seconds have passed.
	/// </summary>
	public static void DisableInputs(float duration)
	{
		menuInputEnabled = false;
		enableInputTime = Time.time + duration;
	}


	private void CheckInputs()
	{
		RaycastHit hit;
		Ray checkRay;

		bool hasFoundNewValidInput = false;
		bool hasFoundCurrentValidInput = false;

		// Reset every frame so that a touch from an earlier frame is never reused.
		primaryTouch = new TouchCustom();
		secondaryTouch = new TouchCustom();
		resultTouch = new TouchCustom();

		hitMenuButton = null;

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				// A beginning touch takes priority over the tracked finger; when several begin in
				// the same frame, the last one in Input.touches is used.
				if( touch.phase == TouchPhase.Began )
				{
					primaryTouch = new TouchCustom(touch);
					hasFoundNewValidInput = true;
				}
				else if( pressedBtn != null && touch.fingerId == firstPressedBtnTouch.fingerId )
				{
					secondaryTouch = new TouchCustom(touch);		
					hasFoundCurrentValidInput = true;
				}					
			}	
		}
		else 
		{				
			if(Input.GetMouseButtonDown(0))
			{
				primaryTouch = new TouchCustom( TouchPhase.Began, TouchCustom.MOUSE_POINTER_FINGER_ID, Input.mousePosition, Vector2.zero, 0);
				hasFoundNewValidInput = true;
			}							
			else if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				Vector2 mouseDeltaPos = Vector2.zero;
				TouchPhase touchPhase = TouchPhase.Moved;


				if(pressedBtn != null)
				{
					// Delta is measured from where the tracked press started, not from the last
					// frame. A press at (100,200) with the mouse now at (100,180) gives (0,20) and
					// the phase Moved; a zero delta gives Stationary.
					mouseDeltaPos =  firstPressedBtnTouch.position - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}

				if(Input.GetMouseButtonUp(0))
				{
					touchPhase = TouchPhase.Ended;
				}
				else if(mouseDeltaPos == Vector2.zero)
				{
					touchPhase = TouchPhase.Stationary;
				}

				secondaryTouch = new TouchCustom( touchPhase, TouchCustom.MOUSE_POINTER_FINGER_ID, Input.mousePosition, mouseDeltaPos, Time.deltaTime);
				hasFoundCurrentValidInput = true;
			}
		}




		if(hasFoundNewValidInput)
		{
			resultTouch = primaryTouch;
		}
		else if(hasFoundCurrentValidInput)
		{
			resultTouch = secondaryTouch;
		}



		if(hasFoundNewValidInput || hasFoundCurrentValidInput)
		{
			checkRay = menuButtonCamera.ScreenPointToRay(resultTouch.position);
			// Only a MenuButton on the hit collider's own object counts, and only hits on
			// raycastLayerMask within the camera's far plane.
			if(Physics.Raycast(checkRay, out hit, menuButtonCamera.farClipPlane, raycastLayerMask))
			{
				hitMenuButton = hit.collider.GetComponent<MenuButton>();
			}
			
			if(resultTouch.phase == TouchPhase.Began)
			{
				// When a new touch arrives while a button is held, the held button is released
				// unless the new touch hits it again, in which case the new touch becomes the
				// tracked one.
				if(pressedBtn != null)
				{
					pressedBtn.CurrentOverMenuButton( hitMenuButton );
					
					if(pressedBtn != hitMenuButton)
					{							
						pressedBtn.Release();
						pressedBtn = null;
					}
					else
					{
						firstPressedBtnTouch = resultTouch;
					}
				}
				
				if(hitMenuButton != null)
				{
					hitMenuButton.Press(resultTouch);
				}						
				
				pressedBtn = hitMenuButton;
				firstPressedBtnTouch = resultTouch;
			}
			else if(resultTouch.phase == TouchPhase.Ended)
			{	
				if(pressedBtn != null)
				{
					pressedBtn.CurrentOverMenuButton( hitMenuButton );
					pressedBtn.UpdateTouch(resultTouch);
					pressedBtn.Release();
					pressedBtn = null;
				}
			}	
			else if(pressedBtn != null)
			{
				pressedBtn.CurrentOverMenuButton( hitMenuButton );
				pressedBtn.UpdateTouch(resultTouch);
			}
		}
		else if(pressedBtn != null)
		{
			// A frame with no usable input, such as when the tracked finger has gone, releases the
			// held button.
			pressedBtn.CurrentOverMenuButton(null);
			pressedBtn.Release();
			pressedBtn = null;
		}					
	}
}

/// <summary>
/// Copies Unity's Touch fields behind private setters, so mouse input can be built in the same
/// shape as a real touch.
/// </summary>
[System.Serializable]
public struct TouchCustom  
{
	public const int MOUSE_POINTER_FINGER_ID = 9999;

	/// <summary>
	/// this() clears the fields first, which a struct constructor needs before it can use its
	/// auto-property setters.
	/// </summary>
	public TouchCustom(TouchPhase phase, int fingerID, Vector2 position, Vector2 deltaPosition, float deltaTime) : this()
	{
		this.phase = phase;
		this.fingerId = fingerID;
		this.position = position;
		this.deltaPosition = deltaPosition;
		this.deltaTime = deltaTime;
	}

	public TouchCustom(Touch touch) : this()
	{
		this.phase = touch.phase;
		this.fingerId = touch.fingerId;
		this.position = touch.position;
		this.deltaPosition = touch.deltaPosition;
		this.deltaTime = touch.deltaTime;
	}

	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }

	public override string ToString ()
	{
		return phase + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}	
}
