// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, and the scheduler that steps them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// what it waits for: the frame, the game time, the end of the frame, or an object to finish
		internal int resumeFrame;
		internal double resumeTime;
		internal bool endOfFrame;
		internal Coroutine waitingOn;
		internal object waitingFor;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			owner.coroutines.Add(c);
			all.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Coroutine c)
		{
			if (c.done)
				return;
			c.done = true;
			c.owner.coroutines.Remove(c);
			all.Remove(c);
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				c.resumeFrame = Time.frameCount + 1;
				c.resumeTime = 0;
				c.endOfFrame = false;
				c.waitingOn = null;
				c.waitingFor = null;
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					more = false;
				}
				if (c.done)
					return;
				if (!more)
				{
					Stop(c);
					foreach (Coroutine waiter in c.waiters.ToArray())
						if (!waiter.done && waiter.waitingOn == c)
							Step(waiter);
					return;
				}
				object current = c.routine.Current;
				if (current is WaitForSeconds wait)
					c.resumeTime = Time.timeExact + wait.seconds - 1e-6;
				else if (current is WaitForEndOfFrame)
					c.endOfFrame = true;
				else if (current is IEnumerator nested)
					current = Start(c.owner, nested, null);
				else if (current is WWW || current is AsyncOperation)
					c.waitingFor = current;
				if (current is Coroutine other)
				{
					if (other.done)
						continue;
					c.waitingOn = other;
					other.waiters.Add(c);
				}
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.done || c.endOfFrame || c.waitingOn != null || c.resumeFrame > Time.frameCount || c.resumeTime > Time.timeExact)
				return false;
			if (c.waitingFor is WWW www)
				return www.isDone;
			if (c.waitingFor is AsyncOperation operation)
				return operation.isDone;
			return true;
		}

		// Once a frame, after Update.
		internal static void StepAll()
		{
			foreach (Coroutine c in all.ToArray())
				if (Ready(c))
					Step(c);
		}

		// At the end of the frame, for those that yielded WaitForEndOfFrame.
		internal static void StepEndOfFrame()
		{
			foreach (Coroutine c in all.ToArray())
				if (!c.done && c.endOfFrame)
					Step(c);
		}
	}
}
