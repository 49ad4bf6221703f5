/*
 * Composite that runs its children one at a time in insertion order. It removes each finished
 * child from the list and finishes once the list is empty and IsFinishFillData is set.
 */
using System.Collections.Generic;

public class ActionSerial : Action
{
	protected LinkedList<Action> m_listAction = new LinkedList<Action>();

	public ActionSerial()
	{
		m_bPlaying = false;
	}
	
	public override void Add(Action action)
	{
		// Adding a child reopens a finished sequence.
		m_bFinished = false;
		action.parent = this;
		m_listAction.AddLast(action);
	}

	public override void Clear()
	{
		foreach (Action action in m_listAction)
        {
			action.Clear();
		}
		m_listAction.Clear();
	}

	public override void Play()
	{
		m_bPlaying = true;

		if (m_listAction.Count > 0)
        {
            Action action = m_listAction.First.Value;
			action.Play();
		}
	}

	public override void Update()
	{
		if (m_bFinished || !m_bPlaying)
        {
			return;
		}
		
		bool bWaitFinish = false;

		// Example: with children A, which ends inside Play, and B, which lasts several frames, A
		// is played, finishes and is removed, then B is played and the loop stops to wait for it.
		List<Action> curActionlist = new List<Action>(m_listAction);
		foreach (Action action in curActionlist)
        {
			if (action.IsFinished())
            {
				m_listAction.Remove(action);
				continue;
			}
			
			// A child that is already playing blocks the rest of the list.
			if (action.IsPlaying())
            {
				bWaitFinish = true;
				break;
			}
			
			action.Play();
			if (!action.IsFinished())
            {
				bWaitFinish = true;
			}
            else
            {
				m_listAction.Remove(action);
			}

			if (bWaitFinish)
            {
				break;
			}
		}

		if (m_listAction.Count == 0 && IsFinishFillData)
        {
			m_bPlaying = false;
			m_bFinished = true;
		}
	}
	
	public override void RemoveAction(Action action)
	{
		var item = m_listAction.Find(action);
		if (item != null)
        {
			m_listAction.Remove(item);
			action.Clear();
		}
	}
}
