// Stand-in for the Unity engine's player loop: the live objects, the component lifecycle (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), destruction, scene search and level loads.
// The driver runs it through UnityEngine.StandIn.Host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> ticking = new List<Component>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static bool purge;

		// Level loading: the placeholder scene and the GameObject.Find names it has served.
		internal static string loadedLevelName = "";
		internal static int loadedLevel;
		static readonly List<string> levelNames = new List<string> { "" };
		static bool sceneLoaded;
		static readonly HashSet<string> servedNames = new HashSet<string>();
		static readonly List<AsyncOperation> pendingLevels = new List<AsyncOperation>();

		// A parameterless (or one-parameter) instance method of that name, public or not, on the type or its bases.
		static MethodInfo FindMessage(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (messages.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			messages[key] = found;
			return found;
		}

		static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
				return null;
			}
		}

		internal static object Call(MonoBehaviour target, string name)
		{
			MethodInfo method = FindMessage(target.GetType(), name, 0);
			return method == null ? null : Invoke(target, method, null);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type + " to " + go.name);
				return null;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.FindComponent(require.type) == null)
					AddComponent(go, require.type);
			Component c = Create(type);
			if (c == null)
				return null;
			Attach(go, c);
			if (c is MonoBehaviour mb && go.activeInHierarchy)
				Activate(mb);
			return c;
		}

		internal static Component Create(Type type)
		{
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject.destroying)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
			mb.StopAllCoroutines();
		}

		// The object's activeInHierarchy turned to active: tell its behaviours and those of the
		// children that follow it (a child whose own activeSelf is off is left alone).
		internal static void PropagateActivation(GameObject go, bool active)
		{
			if (go.activeInHierarchy != active || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy != active)
					return;
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (active)
						Activate(mb);
					else
						Deactivate(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					PropagateActivation(child.gameObject, active);
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			pendingDestroys.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroying)
				return;
			ForTree(go, g => g.destroying = true);
			ForTree(go, g =>
			{
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb)
						Deactivate(mb);
			});
			ForTree(go, g =>
			{
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
						Call(mb, "OnDestroy");
			});
			Transform parent = go.transform.parent;
			if (parent != null)
				parent.children.Remove(go.transform);
			ForTree(go, g =>
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			});
			purge = true;
		}

		static void ForTree(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.children.ToArray())
				ForTree(child.gameObject, action);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				if (mb.awoken && !mb.destroyed)
					Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			purge = true;
		}

		static void Purge()
		{
			if (!purge)
				return;
			purge = false;
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			ticking.RemoveAll(c => c.destroyed);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		internal static List<GameObject> Roots()
		{
			Purge();
			return objects.FindAll(o => !o.destroyed && !o.isAsset && o.transform.parent == null);
		}

		internal static GameObject Find(string name)
		{
			Purge();
			bool rootOnly = name.StartsWith("/");
			if (rootOnly)
				name = name.Substring(1);
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			string rest = slash < 0 ? null : name.Substring(slash + 1);
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.name != first || !go.activeInHierarchy || (rootOnly && go.transform.parent != null))
					continue;
				if (rest == null)
					return go;
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			// A loaded placeholder scene holds, once, each object the code looks for.
			if (sceneLoaded && servedNames.Add(name))
			{
				// Unity's GameObject.Find gives null when no active object bears the name. Here,
				// once a level has loaded, the first search for each full name makes a placeholder
				// object named after the path's first part. Searching again for the same name
				// gives null unless the loop above finds that object.
				GameObject go = new GameObject(first) { isPlaceholder = true };
				// The driver may fill in what the scene itself held on this object.
				if (StandIn.Host.PrefabLoading != null)
					StandIn.Host.PrefabLoading("Scenes/" + Application.loadedLevelName + "/" + first, go);
				return rest == null ? go : go.transform.Find(rest).gameObject;
			}
			return null;
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation { levelName = name };
			pendingLevels.Add(operation);
			return operation;
		}

		// Destroys the scene's roots not kept by DontDestroyOnLoad, then tells the live behaviours.
		static void LoadLevel(string name)
		{
			foreach (GameObject root in Roots())
				if (!root.dontDestroyOnLoad)
					DestroyNow(root);
			Purge();
			if (!levelNames.Contains(name))
				levelNames.Add(name);
			loadedLevelName = name;
			loadedLevel = levelNames.IndexOf(name);
			sceneLoaded = true;
			servedNames.Clear();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.awoken || !mb.gameObject.activeInHierarchy)
					continue;
				MethodInfo method = FindMessage(mb.GetType(), "OnLevelWasLoaded", 1);
				if (method != null)
					Invoke(mb, method, new object[] { loadedLevel });
			}
		}

		static void DeliverStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.enableCalled || mb.destroyed)
						continue;
					mb.started = true;
					again = true;
					if (Call(mb, "Start") is System.Collections.IEnumerator routine)
						mb.StartCoroutine(routine);
				}
			}
		}

		static void CallEach(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started || !mb.enableCalled || mb.destroyed)
					continue;
				MethodInfo method = FindMessage(mb.GetType(), name, 0);
				if (method != null)
					Invoke(mb, method, null);
			}
		}

		internal static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			foreach (AsyncOperation operation in pendingLevels.ToArray())
			{
				pendingLevels.Remove(operation);
				LoadLevel(operation.levelName);
				operation.Finish();
			}
			DeliverStarts();
			// Only Update and LateUpdate are sent each frame. Unlike Unity, no fixed-timestep step
			// runs, so FixedUpdate methods are never called.
			CallEach("Update");
			foreach (Component c in ticking.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
					c.EngineUpdate();
			Coroutines.StepAll();
			CallEach("LateUpdate");
			Coroutines.StepEndOfFrame();
			while (pendingDestroys.Count > 0)
			{
				Object pending = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(pending);
			}
			Purge();
			Input.EndFrame();
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			ticking.Clear();
			pendingDestroys.Clear();
			pendingLevels.Clear();
			Coroutines.all.Clear();
			purge = false;
			loadedLevelName = "";
			loadedLevel = 0;
			levelNames.RemoveRange(1, levelNames.Count - 1);
			sceneLoaded = false;
			servedNames.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Application.Reset();
		}
	}
}
