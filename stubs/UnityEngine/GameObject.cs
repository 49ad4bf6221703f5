// Stand-in for the Unity engine's GameObject: a named node holding a Transform and components, with
// activation, component look-up (placeholders add missing stand-in components) and scene search.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;        // a loaded prefab outside the scene (meaningful on a root)
		internal bool isPlaceholder;  // blank stand-in for art or layout not in the repository
		internal bool dontDestroyOnLoad;
		internal bool destroying;
		bool mActiveSelf = true;
		Transform mTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			components.Add(mTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = mTransform.parent;
				if (!mActiveSelf)
					return false;
				return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			if (was != activeInHierarchy)
				Engine.PropagateActivation(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && isPlaceholder && Placeholders.CanAdd(type))
				return AddComponent(type);
			return c;
		}

		// The component of that type if there is one (never added).
		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		internal Component GetComponentInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, false, found, true);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(this, typeof(T), includeInactive, found, false);
			return found.ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, found, false);
			return found.ToArray();
		}

		// Depth first, the object itself first; inactive objects (activeSelf up the chain, the
		// prefab's own outside-the-scene state not counted) only with includeInactive.
		static bool Collect(GameObject go, Type type, bool includeInactive, List<Component> found, bool firstOnly)
		{
			if (!includeInactive && !go.ActiveSelfUpwards())
				return false;
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					found.Add(c);
					if (firstOnly)
						return true;
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (Collect(child.gameObject, type, includeInactive, found, firstOnly))
					return true;
			return false;
		}

		internal bool ActiveSelfUpwards()
		{
			for (Transform t = mTransform; t != null; t = t.parent)
				if (!t.gameObject.mActiveSelf)
					return false;
			return true;
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// The first active object of that name (or path "a/b"), in the scene only.
		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}
	}
}
