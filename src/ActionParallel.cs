/*
 * Composite that plays all of its children at once. On each Update it plays any child not yet
 * playing and counts the finished ones, and it finishes only when IsFinishFillData is set and
 * enough children are done.
 */
using System.Collections.Generic;

public class ActionParallel : Action
{
	protected bool m_bWaitAll = false;
	protected HashSet<Action> m_setAction = new HashSet<Action>();
	
	public ActionParallel()
	{
	}
	
	public bool WaitAll
	{
		set {
			m_bWaitAll = value;
		}
	}
	
	/// <summary>
	/// Adding a child reopens a finished group.
	/// </summary>
	public override void Add(Action action)
	{
		m_bFinished = false;
		action.parent = this;
		m_setAction.Add(action);
	}

	public override void Clear()
	{
		foreach (Action action in m_setAction)
        {
			action.Clear();
		}
		m_setAction.Clear();
	}
	
	public override void Play()
	{
		m_bPlaying = true;

		foreach (Action action in m_setAction)
        {
            action.Play();
		}
	}
	
	public override void Update()
	{
		if (m_bFinished || !m_bPlaying)
        {
			return;
		}
		
		// Iterates a copy so that children added or removed during play do not break the
		// enumeration.
		HashSet<Action> setAction = new HashSet<Action>(m_setAction);
		// With WaitAll set, three children need all three finished; otherwise a single finished
		// child ends the group.
		int count = m_bWaitAll ? m_setAction.Count : 1;
		int nCurrentCount = 0;
		foreach (Action action in setAction)
        {
			if (action.IsFinished())
            {
				++nCurrentCount;
				continue;
			}
			
			if (!action.IsPlaying())
            {
				action.Play();
			}
			
			if (action.IsFinished())
            {
				++nCurrentCount;
			}
		}
		
		if (nCurrentCount >= count && IsFinishFillData)
        {
			m_bFinished = true;
			m_bPlaying = false;
		}
	}
	
	public override void RemoveAction(Action action)
	{
		foreach (Action a in m_setAction)
        {
			if (action == a)
            {
				m_setAction.Remove(action);
				action.Clear();
				break;
			}
		}
	}
}
