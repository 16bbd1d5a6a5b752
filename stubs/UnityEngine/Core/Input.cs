// Stand-in for UnityEngine's Input (Unity engine is not available here): the host sets key, mouse and axis state for
// one frame (Input.SimulateKeyPress / SimulateMouseClick / SimulateAxis / SimulateTouchMove) and the game reads it during
// the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static readonly HashSet<int> pendingButtons = new HashSet<int>(), buttons = new HashSet<int>();
		static readonly Dictionary<string, float> pendingAxes = new Dictionary<string, float>(), axes = new Dictionary<string, float>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		static readonly List<Touch> pendingTouches = new List<Touch>();
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		// A press-and-release during one frame: GetKeyDown, GetKey and GetKeyUp all answer true.
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttons.Contains(button); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		// Host API: each takes effect during the next EngineLoop.RunFrame() only.
		public static void SimulateKeyPress(KeyCode key) { pendingKeys.Add(key); }
		public static void SimulateMouseClick(int button, Vector3 position) { pendingButtons.Add(button); mousePosition = position; }
		public static void SimulateAxis(string axisName, float value) { pendingAxes[axisName] = value; }
		// One finger on the screen's centre, moved by delta pixels during the frame.
		public static void SimulateTouchMove(Vector2 delta)
		{
			pendingTouches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = delta, position = new Vector2(Screen.width / 2f, Screen.height / 2f) + delta, deltaTime = EngineLoop.FrameStep });
		}

		internal static void BeginFrame()
		{
			keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
			buttons.Clear(); buttons.UnionWith(pendingButtons); pendingButtons.Clear();
			axes.Clear(); foreach (var a in pendingAxes) axes[a.Key] = a.Value; pendingAxes.Clear();
			touches = pendingTouches.ToArray(); pendingTouches.Clear();
		}
		internal static void EndFrame() { keys.Clear(); buttons.Clear(); axes.Clear(); touches = new Touch[0]; }
		internal static void ResetInput() { EndFrame(); pendingKeys.Clear(); pendingButtons.Clear(); pendingAxes.Clear(); pendingTouches.Clear(); mousePosition = new Vector3(0f, 0f, 0f); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Exclaim = 33, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47, Colon = 58, Semicolon = 59, Equals = 61, Question = 63,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand = 309, LeftCommand = 310,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
