/*
 * Owns a tree of battle actions keyed by integer ID and advances it once per Update. The factory
 * methods create leaf and composite actions and attach each one to a parent by ID. Every Update
 * then updates each registered action, plays the roots, and removes the ones that have finished.
 * Actions created while Update is enumerating the dictionary are parked in a pending set, with
 * pending parent links, and merged at the start of the next Update. A separate list holds ID-less
 * simple actions, which are played in insertion order and dropped when done.
 */
using System.Collections.Generic;

public class ActionManager
{
	readonly Dictionary<int, Action > mDicAction = new Dictionary<int, Action>();
	readonly LinkedList<Action> m_listSimpleAction = new LinkedList<Action>();
    /// <summary>
    /// Holds actions and parent-son ID pairs created mid-iteration; adding to mDicAction inside its
    /// own foreach would throw, so these wait for the next Update.
    /// </summary>
    readonly HashSet<Action> mSetAddLater = new HashSet<Action>();
	readonly List<KeyValuePair<int, int>> mListParentSon = new List<KeyValuePair<int, int>>();
	
	int mId = 0;
	bool mIterating = false;
	bool mPause = false;
	
	public ActionManager()
	{
	}
	
	/// <summary>
	/// Builds the leaf action for type, and an unlisted type returns null. With idParent -1 the
	/// action gets no ID and is not registered, so the caller drives it; otherwise it takes the
	/// next ID, and the first one after construction or Clear is 1.
	/// </summary>
	public Action CreateAction(Action.Type type, int idParent)
	{
		Action action = null;
		
		switch (type)
		{
		case Action.Type.HpChanged:
			action = new ActionHpChanged();
			break;
		case Action.Type.PerformSkill:
			action = new ActionPerformSkill();
			break;
		case Action.Type.FightEnd:
			action = new ActionFightEnd();
			break;
		case Action.Type.Die:
			action = new ActionDie();
			break;
		case Action.Type.SpeedChanged:
			action = new ActionSpeedChanged();
			break;
		case Action.Type.AttackRangeChanged:
			action = new ActionAttackRangeChanged();
			break;
		case Action.Type.AddEffectStatus:
			action = new ActionAddEffectStatus();
			break;
		case Action.Type.RemoveEffectStatus:
			action = new ActionRemoveEffectStatus();
			break;
		case Action.Type.ShiqiChanged:
			action = new ActionShiqiChanged();
			break;
		case Action.Type.Effect:
			action = new ActionEffect();
			break;
		case Action.Type.AddBackup:
			action = new ActionAddBackup();
			break;
		case Action.Type.HittenEffect:
			action = new ActionHittenEffect();
			break;
		case Action.Type.PerformSkillUI:
			action = new ActionPerformSkillUI();
			break;
		}
		
		if (action != null)
        {
			if (idParent == -1)
            {
				return action;
			}
			
			action.ID = ++mId;
			
			Action parentAction = GetAction(idParent);
			// Mid-iteration, a parent that is already registered gets the child at once, but a
			// parent not yet in the dictionary is linked later through mListParentSon.
			if (mIterating)
            {
				mSetAddLater.Add(action);
				if (parentAction != null)
                {
					parentAction.Add(action);
				}
                else
                {
					mListParentSon.Add(new KeyValuePair<int, int>(idParent, action.ID));
				}
			}
            else
            {
				mDicAction[action.ID] = action;
				if (parentAction != null)
                {
					parentAction.Add(action);
				}
			}
		}
		
		return action;
	}
	
	public ActionParallel CreateParallelAction(bool bWaitAll, int idParent)
	{
		ActionParallel action = new ActionParallel();
		action.ID = ++mId;
		action.WaitAll = bWaitAll;

		Action parentAction = GetAction(idParent);
		if (mIterating)
        {
			mSetAddLater.Add(action);
			if (parentAction != null)
            {
				parentAction.Add(action);
			}
            else
            {
				mListParentSon.Add(new KeyValuePair<int, int>(idParent, action.ID));
			}
		}
        else
        {
			mDicAction[action.ID] = action;
			if (parentAction != null)
            {
				parentAction.Add(action);
			}
		}
		
		return action;
	}

	public ActionSerial CreateSerialAction(int idParent)
	{
        ActionSerial action = new ActionSerial();
		action.ID = ++mId;

		Action parentAction = GetAction(idParent);
		if (mIterating)
        {
			mSetAddLater.Add(action);
			if (parentAction != null)
            {
				parentAction.Add(action);
			}
            else
            {
				mListParentSon.Add(new KeyValuePair<int, int>(idParent, action.ID));
			}
		}
        else
        {
			mDicAction[action.ID] = action;
			if (parentAction != null)
            {
				parentAction.Add(action);
			}
		}
		
		return action;
	}
	
	public Action GetAction(int id)
	{
		if (mDicAction.ContainsKey(id))
        {
			return mDicAction[id];
		}
		
		return null;
	}
	
	public void AddSimpleAction(ActionSimple action)
	{
		m_listSimpleAction.AddLast(action);
	}
	
	public void Pause(bool pause)
	{
		mPause = pause;
	}

    /*
     * 
     * Update all actions, and remove the finished actions
     *
     * */
	public void Update()
	{
		// While paused nothing is updated, pending actions stay pending, and simple actions are
		// not played.
		if (mPause) {
			return;
		}
		
		mIterating = false;
        foreach (Action action in mSetAddLater)
		{
		    mDicAction[action.ID] = action;
        }
		
		mSetAddLater.Clear();
		
		// Links are resolved after the merge, so a parent created in the same pass as its child is
		// now found; a pair whose parent is still missing is dropped by the Clear below.
		foreach (KeyValuePair<int, int> pair in mListParentSon)
		{
			Action parentAction = GetAction(pair.Key);
			if (parentAction != null)
			{
                parentAction.Add(GetAction(pair.Value));
			}
		}
		mListParentSon.Clear();
		
		HashSet<int> setFinished = new HashSet<int>();
		foreach (KeyValuePair<int, Action> pair in mDicAction)
		{
			// This is set inside the loop so that any action created by an Update or Play call
			// below takes the deferred path.
			mIterating = true;
			Action action = pair.Value;
			action.Update();
			if (action.IsFinished())
            {
				setFinished.Add(action.ID);
				continue;
			}

			// Child actions are updated here, but only their parent composite starts them.
			if (action.parent != null)
            {
				continue;
			}

			
			if (!action.IsPlaying())
            
			{
                action.Play();
			}

			if (action.IsFinished())
            {
				setFinished.Add(action.ID);
			}
		}
		mIterating = false;
		
		// Removal happens after the loop because the dictionary cannot change while it is being
		// enumerated.
		foreach (int id in setFinished)
		{
			RemoveAction(id);
		}
		
		LinkedList<Action> listFinished = new LinkedList<Action>();
		foreach (Action action in m_listSimpleAction)
		{
			if (action.IsFinished())
            {
				listFinished.AddLast(action);
				continue;
			}
			
			if (!action.IsPlaying())
            {
				action.Play();
			}
			
			if (action.IsFinished())
            {
				listFinished.AddLast(action);
			}
		}
		
		foreach (Action action in listFinished)
		{
			action.Clear();
			m_listSimpleAction.Remove(action);
		}
	}
	
	/// <summary>
	/// Unregisters the action, asks its parent to drop it, then clears it, which for composites
	/// clears their children too; an unknown id does nothing.
	/// </summary>
	public void RemoveAction(int id)
	{
		if (mDicAction.ContainsKey(id))
		{
			Action action = mDicAction[id];
			mDicAction.Remove(id);
			if (action != null)
			{
				Action parentAction = action.parent;
				if (parentAction != null)
				{
					parentAction.RemoveAction(action);
				}
				action.Clear();
			}
		}
	}
	
	/// <summary>
	/// Clears every registered and simple action, drops pending work, unpauses, and restarts IDs so
	/// the next created action gets 1.
	/// </summary>
	public void Clear()
	{
		foreach (KeyValuePair<int, Action> pair in mDicAction)
		{
			Action action = pair.Value;
			action.Clear();
		}
		
		foreach (Action action in m_listSimpleAction)
		{
			action.Clear();
		}
		
		mDicAction.Clear();
        mSetAddLater.Clear();
        mListParentSon.Clear();
		m_listSimpleAction.Clear();
		mId = 0;
		mPause = false;
	}
}
