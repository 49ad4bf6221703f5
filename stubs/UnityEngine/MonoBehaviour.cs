// Stand-in for the Unity engine's MonoBehaviour: the base of the game's scripts. The engine calls their
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and runs their coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal override void OnEnabledChanged()
		{
			if (enabled)
			{
				if (awoken && !enableCalled && gameObject.activeInHierarchy)
				{
					enableCalled = true;
					Engine.Call(this, "OnEnable");
				}
			}
			else if (enableCalled)
			{
				enableCalled = false;
				Engine.Call(this, "OnDisable");
			}
		}

		// Runs the first step at once, then once a frame after Update (or when its wait is over).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.Call(this, methodName) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName)
					Coroutines.Stop(c);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.routine == routine)
					Coroutines.Stop(c);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				Coroutines.Stop(c);
		}
	}
}
