// Stand-in for the Unity engine (UnityEngine): Input. The host or a test sets the values (SetKey, SetAxis, SetMouseButton, SetJoystickNames);
// GetKeyDown/GetKeyUp report the change since the previous frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3], lastMouse = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static readonly Touch[] touches = new Touch[0];   // no touch screen here

		public static Vector3 mousePosition { get; }
		public static Vector3 acceleration { get; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouse[button] && !lastMouse[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouse[button] && lastMouse[button]; }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		// host side
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetMouseButton(int button, bool down) { mouse[button] = down; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetJoystickNames(params string[] names) { joysticks = names ?? new string[0]; }

		internal static void EndFrame()
		{
			lastKeys.Clear(); lastKeys.UnionWith(keys);
			mouse.CopyTo(lastMouse, 0);
		}

		internal static void Reset()
		{
			keys.Clear(); lastKeys.Clear(); axes.Clear();
			for (int i = 0; i < 3; i++) mouse[i] = lastMouse[i] = false;
			joysticks = new string[0];
		}
	}
}
