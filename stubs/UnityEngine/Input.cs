// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase, KeyCode, Screen, SleepTimeout.
// Plain: no device is read; the host (example or test) sets the input that the next frame reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The stage of a finger's touch in the current frame.</summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>One finger on the screen in the current frame. The host builds these and passes them to Input.SetTouches.</summary>
	public struct Touch
	{
		/// <summary>Makes a touch; deltaPosition is the move since the previous frame, deltaTime the time since the last change.</summary>
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2), float deltaTime = 0f, int tapCount = 1)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			this.deltaPosition = deltaPosition;
			this.deltaTime = deltaTime;
			this.tapCount = tapCount;
		}

		/// <summary>Identifies the finger across frames.</summary>
		public int fingerId { get; set; }

		/// <summary>Screen position in pixels (origin at the bottom left).</summary>
		public Vector2 position { get; set; }

		/// <summary>Position change since the previous frame.</summary>
		public Vector2 deltaPosition { get; set; }

		/// <summary>Seconds since the touch last changed.</summary>
		public float deltaTime { get; set; }

		/// <summary>The touch's phase in this frame.</summary>
		public TouchPhase phase { get; set; }

		/// <summary>Number of taps.</summary>
		public int tapCount { get; set; }
	}

	/// <summary>Keyboard keys and mouse buttons.</summary>
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		Comma = 44,
		Period = 46,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		D = 100,
		G = 103,
		L = 108,
		N = 110,
		O = 111,
		S = 115,
		W = 119,
		Z = 122,
		KeypadMinus = 269,
		KeypadPlus = 270,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		RightShift = 303,
		LeftShift = 304,
		Mouse0 = 323,
	}

	/// <summary>
	/// Input of the current frame. The host calls SetTouches / SetKey / SetMouse between frames;
	/// Host.RunFrame calls BeginFrame at the start of each frame, which makes that input current.
	/// Key and mouse-button state lasts until changed; GetKeyDown/GetKeyUp (and the mouse-button
	/// equivalents) are true only in the first frame after the change. Touches that the host does not
	/// set again carry over: Began and Moved become Stationary (no delta), Ended and Canceled are dropped.
	/// </summary>
	public static class Input
	{
		static readonly Touch[] noTouches = new Touch[0];

		// Host side: changes not yet seen by a frame, in the order made.
		static readonly List<KeyValuePair<KeyCode, bool>> pendingKeyChanges = new List<KeyValuePair<KeyCode, bool>>();
		static Touch[] pendingTouches;
		static Vector3 pendingMousePosition;

		// Frame side.
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
		static Touch[] currentTouches = noTouches;
		static Vector3 currentMousePosition;

		/// <summary>Number of touches in this frame.</summary>
		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		/// <summary>The touches of this frame (a fresh copy each call).</summary>
		public static Touch[] touches
		{
			get { return (Touch[])currentTouches.Clone(); }
		}

		/// <summary>Mouse position in pixels in this frame (z is 0).</summary>
		public static Vector3 mousePosition
		{
			get { return currentMousePosition; }
		}

		/// <summary>True while the key is held.</summary>
		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		/// <summary>True in the first frame the key is held.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return downThisFrame.Contains(key);
		}

		/// <summary>True in the first frame after the key is released.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return upThisFrame.Contains(key);
		}

		/// <summary>True while the mouse button (0 left, 1 right, 2 middle) is held.</summary>
		public static bool GetMouseButton(int button)
		{
			return held.Contains(MouseKey(button));
		}

		/// <summary>True in the first frame the mouse button is held.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return downThisFrame.Contains(MouseKey(button));
		}

		/// <summary>True in the first frame after the mouse button is released.</summary>
		public static bool GetMouseButtonUp(int button)
		{
			return upThisFrame.Contains(MouseKey(button));
		}

		// ---- Host side ----

		/// <summary>Host: the touches of the next frame (none clears them). Touches not set again carry over (see the class note).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			pendingTouches = touches == null ? noTouches : (Touch[])touches.Clone();
		}

		/// <summary>Host: presses (down = true) or releases a key; the next frame sees the change.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			pendingKeyChanges.Add(new KeyValuePair<KeyCode, bool>(key, down));
		}

		/// <summary>Host: the mouse position and the left button's state for the next frame.</summary>
		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			SetMousePosition(position);
			SetMouseButton(0, buttonDown);
		}

		/// <summary>Host: the mouse position for the next frame.</summary>
		public static void SetMousePosition(Vector3 position)
		{
			pendingMousePosition = new Vector3(position.x, position.y, 0f);
		}

		/// <summary>Host: presses or releases a mouse button (0 left, 1 right, 2 middle) for the next frame.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			SetKey(MouseKey(button), down);
		}

		/// <summary>Host (tests): forgets all input, pending and current.</summary>
		public static void ResetInput()
		{
			pendingKeyChanges.Clear();
			pendingTouches = null;
			pendingMousePosition = Vector3.zero;
			held.Clear();
			downThisFrame.Clear();
			upThisFrame.Clear();
			currentTouches = noTouches;
			currentMousePosition = Vector3.zero;
		}

		/// <summary>
		/// Called by Host.RunFrame at the start of each frame: makes the pending input current and works out
		/// the Down/Up edges. A key pressed and released before one frame is seen held (and down) in that
		/// frame and released (up) in the next one.
		/// </summary>
		internal static void BeginFrame()
		{
			downThisFrame.Clear();
			upThisFrame.Clear();

			var deferred = new List<KeyValuePair<KeyCode, bool>>();
			var deferredKeys = new HashSet<KeyCode>();
			var changedKeys = new HashSet<KeyCode>();
			foreach (var change in pendingKeyChanges)
			{
				KeyCode key = change.Key;
				bool isHeld = held.Contains(key);
				if (change.Value == isHeld)
				{
					if (!deferredKeys.Contains(key))
					{
						continue; // no change
					}
				}
				if (deferredKeys.Contains(key) || changedKeys.Contains(key))
				{
					// This key already changed in this frame: the rest waits for the next one.
					deferredKeys.Add(key);
					deferred.Add(change);
					continue;
				}
				changedKeys.Add(key);
				if (change.Value)
				{
					held.Add(key);
					downThisFrame.Add(key);
				}
				else
				{
					held.Remove(key);
					upThisFrame.Add(key);
				}
			}
			pendingKeyChanges.Clear();
			pendingKeyChanges.AddRange(deferred);

			if (pendingTouches != null)
			{
				currentTouches = pendingTouches;
				pendingTouches = null;
			}
			else if (currentTouches.Length > 0)
			{
				var carried = new List<Touch>();
				foreach (Touch t in currentTouches)
				{
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{
						continue;
					}
					Touch next = t;
					next.phase = TouchPhase.Stationary;
					next.deltaPosition = Vector2.zero;
					carried.Add(next);
				}
				currentTouches = carried.ToArray();
			}

			currentMousePosition = pendingMousePosition;
		}

		static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6)
			{
				throw new ArgumentException("Invalid mouse button index.");
			}
			return KeyCode.Mouse0 + button;
		}
	}

	/// <summary>The screen. Its size and dpi are set by the host (default 1280x720 landscape, 320 dpi).</summary>
	public static class Screen
	{
		static int screenWidth = 1280;
		static int screenHeight = 720;
		static float screenDpi = 320f;

		/// <summary>Width in pixels.</summary>
		public static int width
		{
			get { return screenWidth; }
		}

		/// <summary>Height in pixels.</summary>
		public static int height
		{
			get { return screenHeight; }
		}

		/// <summary>Dots per inch (0 when unknown).</summary>
		public static float dpi
		{
			get { return screenDpi; }
		}

		/// <summary>Seconds of no input before the device dims (SleepTimeout values); stored only.</summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>Host: sets the screen size in pixels.</summary>
		public static void SetSize(int width, int height)
		{
			if (width <= 0 || height <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(width), "Screen size must be positive.");
			}
			screenWidth = width;
			screenHeight = height;
		}
	}

	/// <summary>Special values for Screen.sleepTimeout.</summary>
	public static class SleepTimeout
	{
		/// <summary>The screen never dims.</summary>
		public const int NeverSleep = -1;

		/// <summary>The device's own setting.</summary>
		public const int SystemSetting = -2;
	}
}
