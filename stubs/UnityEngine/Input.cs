// Stand-in of the game engine's Input, with keys, mouse and touches fed by the host (the engine cannot be had here).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>Screen pixels from the bottom-left.</summary>
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// The state the host set (EngineHost.SetKey/SetMouse/SetTouches) is taken at the start of each
	/// frame; GetKeyDown/Up and GetMouseButtonDown/Up are true for the one frame after a change.
	/// </summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
		internal static Vector2 hostMouse;
		internal static bool hostButton, hostTouchesSet;
		internal static Touch[] hostTouches = new Touch[0];

		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static Vector3 mouse;
		static bool button, lastButton;
		static Touch[] current = new Touch[0];

		internal static void Reset()
		{
			hostKeys.Clear();
			keys.Clear();
			lastKeys.Clear();
			hostMouse = Vector2.zero;
			mouse = Vector3.zero;
			hostButton = button = lastButton = hostTouchesSet = false;
			hostTouches = current = new Touch[0];
		}

		/// <summary>
		/// Start of a frame. Touches the host did not set again since the last frame go on by
		/// themselves: Began and Moved become Stationary, Ended and Canceled are gone.
		/// </summary>
		internal static void BeginFrame()
		{
			lastKeys = keys;
			keys = new HashSet<KeyCode>(hostKeys);
			lastButton = button;
			button = hostButton;
			mouse = new Vector3(hostMouse.x, hostMouse.y, 0f);
			if (!hostTouchesSet)
			{
				var next = new List<Touch>();
				foreach (Touch t in current)
				{
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
					Touch s = t;
					s.phase = TouchPhase.Stationary;
					s.deltaPosition = Vector2.zero;
					next.Add(s);
				}
				hostTouches = next.ToArray();
			}
			current = (Touch[])hostTouches.Clone();
			hostTouchesSet = false;
		}

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? button : keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? GetMouseButtonDown(0) : keys.Contains(key) && !lastKeys.Contains(key); }

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Input.button && !lastButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Input.button && lastButton; }

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}
}
