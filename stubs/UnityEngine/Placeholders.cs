// Stand-in for the Unity engine's assets (prefabs, scenes, textures, sounds): the art and layout are not in
// the repository, so each is served blank. Inside a placeholder, missing children and missing stand-in
// components come into being when looked up.
using System;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// The assemblies of the stand-ins for third-party code (not the game's own scripts).
		internal static bool IsStandInAssembly(Assembly assembly)
		{
			string name = assembly.GetName().Name;
			return name == "UnityEngine" || name == "NGUI" || name == "EasyTouch";
		}

		internal static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)
				&& IsStandInAssembly(type.Assembly);
		}

		internal static Transform NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name) { isPlaceholder = true };
			go.transform.SetParent(parent, false);
			return go.transform;
		}

		// A blank prefab outside the scene, named after the last segment of its path.
		internal static GameObject NewPrefab(string path)
		{
			GameObject go = new GameObject(LastSegment(path)) { isAsset = true, isPlaceholder = true };
			return go;
		}

		internal static string LastSegment(string path)
		{
			path = path.Replace('\\', '/');
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}
	}
}
