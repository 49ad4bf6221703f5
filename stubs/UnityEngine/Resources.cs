// Stand-in for the Unity engine's Resources: serves each asset as a blank placeholder (a prefab outside
// the scene, or a blank texture, sound, material...), loaded once per path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

		/// <summary>
		/// A path with no asset still gives a placeholder, so Load never returns null here, unlike
		/// Unity, which returns null when nothing is found at the path.
		/// </summary>
		public static Object Load(string path)
		{
			return LoadPrefab(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
				return LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = LoadPrefab(path);
				return prefab.GetComponent(systemTypeInstance) ?? prefab.AddComponent(systemTypeInstance);
			}
			if (!assets.TryGetValue((path, systemTypeInstance), out Object asset) || !asset)
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = Placeholders.LastSegment(path);
				assets[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		static GameObject LoadPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab) && prefab)
				return prefab;
			prefab = Placeholders.NewPrefab(path);
			if (StandIn.Host.PrefabLoading != null)
				prefab = StandIn.Host.PrefabLoading(path, prefab) ?? prefab;
			if (!prefab.isAsset)
			{
				bool wasActive = prefab.activeInHierarchy;
				prefab.isAsset = true;
				if (wasActive)
					Engine.PropagateActivation(prefab, false);
			}
			prefabs[path] = prefab;
			return prefab;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.Finish();
			return operation;
		}

		internal static void Reset()
		{
			prefabs.Clear();
			assets.Clear();
		}
	}
}
