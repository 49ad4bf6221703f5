// Stand-in for the Unity engine's Input: keys, mouse and touches as the driver sets them
// (UnityEngine.StandIn.Host); the down and up edges last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
		internal static Touch[] currentTouches = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		// A key by its name ("w", "space"...).
		public static bool GetKey(string name)
		{
			return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key) && GetKey(key);
		}

		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			buttonsDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			buttonsHeld.Clear();
			mousePosition = Vector3.zero;
			currentTouches = new Touch[0];
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	// Unity's key codes (the values of the keys the scripts name).
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		A = 97,
		D = 100,
		E = 101,
		G = 103,
		Q = 113,
		S = 115,
		W = 119,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		LeftShift = 304,
		LeftControl = 306,
	}
}
