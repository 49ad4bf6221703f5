// Stand-in for the Unity player itself: the API through which a driver (stubs/Player, tests) runs the
// engine stand-in's frames, sets paths and input, and inspects the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		// One frame of deltaTime seconds: time moves on, pending Awake/Start are delivered, then Update,
		// coroutines, LateUpdate, end-of-frame coroutines, the frame's destroys, and input edges clear.
		public static void Frame(float deltaTime)
		{
			Engine.Frame(deltaTime);
		}

		public static string StreamingAssetsPath
		{
			get { return Application.streamingAssetsPath; }
			set { Application.streamingAssets = value; }
		}

		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set
			{
				Application.persistentData = value;
				PlayerPrefs.Reset();
			}
		}

		public static bool IsDebugBuild
		{
			get { return Debug.isDebugBuild; }
			set { Debug.isDebugBuild = value; }
		}

		// Set by Application.Quit.
		public static bool QuitRequested { get { return Application.quitRequested; } }

		public static void KeyDown(KeyCode key)
		{
			Input.held.Add(key);
			Input.down.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.held.Remove(key);
			Input.up.Add(key);
		}

		public static void MouseDown(int button)
		{
			Input.buttonsHeld.Add(button);
			Input.buttonsDown.Add(button);
		}

		public static void MouseUp(int button)
		{
			Input.buttonsHeld.Remove(button);
		}

		public static Vector3 MousePosition
		{
			get { return Input.mousePosition; }
			set { Input.mousePosition = value; }
		}

		// The touches on the screen from now on, until set again.
		public static void SetTouches(params Touch[] touches)
		{
			Input.currentTouches = touches ?? new Touch[0];
		}

		// The live root objects of the scene (loaded prefabs, outside the scene, are not listed).
		public static IList<GameObject> RootObjects
		{
			get { return Engine.Roots(); }
		}

		// Consulted when Resources loads a prefab: given the path and a blank placeholder prefab, returns the
		// prefab to serve (the placeholder, filled in, or another object); null serves the placeholder as is.
		// Also called with "Scenes/<level>/<name>" when a placeholder scene's object comes into being, and
		// with "Bundles/<name>" for an asset bundle's main asset.
		public static Func<string, GameObject, GameObject> PrefabLoading;

		// Destroys every object and clears the engine's state (time, input, loaded assets, level, quit).
		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.Reset();
		}
	}
}
