/*
 * Tracks status buffs per army id and keeps at most one loaded effect object per buff resource per
 * army. An ActionEffect passed to Add is watched until its effect loads, and then the object is
 * filed under the buff's resource. Each load and each single-status Remove calls update, which
 * returns to EffectPool any effect whose resource no longer matches a status in the army's list.
 * Statuses that share a resource therefore share one visual, which stays until the last of them is
 * gone.
 */
using System.Collections.Generic;

/// <summary>
/// Status effect manager.
/// </summary>
public class StatusEffectMgr : Singleton<StatusEffectMgr>
{
	/// <summary>
	/// Maps army id to its status ids in the order they were added; duplicates are allowed.
	/// </summary>
	readonly Dictionary<int, LinkedList<int> > mDicStatusList = new Dictionary<int, LinkedList<int>>();
	/// <summary>
	/// Effect actions still loading, mapped to their army id and status id.
	/// </summary>
	readonly Dictionary<ActionEffect, KeyValuePair<int, int> > mDicActionInfo = new Dictionary<ActionEffect, KeyValuePair<int, int> >();
	readonly Dictionary<int, Dictionary<string, UnityEngine.GameObject> > mDicStatusEffectDic = new Dictionary<int, Dictionary<string, UnityEngine.GameObject> >();
	
	public StatusEffectMgr()
	{
	}
	
	public void Add(ActionEffect action, int id, int statusId)
	{
		action.onEffectLoaded += OnEffectLoaded;
		mDicActionInfo[action] = new KeyValuePair<int, int>(id, statusId);
		
		if (!mDicStatusList.ContainsKey(id))
		{
			mDicStatusList[id] = new LinkedList<int>();
		}
		
		mDicStatusList[id].AddLast(statusId);
	}
	
	public void Add(int id, int statusId)
	{
		if (!mDicStatusList.ContainsKey(id))
		{
			mDicStatusList[id] = new LinkedList<int>();
		}
		
		mDicStatusList[id].AddLast(statusId);
	}
	
	/// <summary>
	/// True when the same status is still loading or already listed, or when any listed status or
	/// loaded effect on the army uses the same resource as statusId.
	/// </summary>
	public bool IsExist(int id, int statusId)
	{
		foreach (KeyValuePair<int, int> pair in mDicActionInfo.Values)
		{
			if (pair.Key == id && pair.Value == statusId)
			{
				return true;
			}
		}
		
		cfg.SkillBuff buff = cfg.SkillBuff.Get(statusId);

		if (mDicStatusList.ContainsKey(id))
        {
			if (mDicStatusList[id].Contains(statusId))
            {
				return true;
			}
			
			foreach (int buff2 in mDicStatusList[id])
			{
				if (cfg.SkillBuff.Get(buff2).resource == buff.resource)
				{
					return true;
				}
			}
		}
		
		if (mDicStatusEffectDic.ContainsKey(id))
		{
			foreach (var effect in mDicStatusEffectDic[id])
            {
				if (buff.resource == effect.Key)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	void OnEffectLoaded(ActionEffect action, UnityEngine.GameObject effect)
	{
		action.onEffectLoaded -= OnEffectLoaded;
		
		KeyValuePair<int, int> pair = mDicActionInfo[action];
		int id = pair.Key;
		int statusId = pair.Value;
		mDicActionInfo.Remove(action);
		
		cfg.SkillBuff skillBuff = cfg.SkillBuff.Get(statusId);
		// A second effect for a resource already shown is logged and not stored, leaving the first
		// one in place.
		if (mDicStatusEffectDic.ContainsKey(id))
		{
			bool bFind = false;
			foreach (var skillEffect in mDicStatusEffectDic[id])
			{
				if (skillEffect.Key == skillBuff.resource)
				{
					bFind = true;
					UnityEngine.Debug.LogError("status effect " + skillBuff.resource + " should not be loaded, there must be some bugs");
					break;
				}
			}
			
			if (!bFind)
            {
				mDicStatusEffectDic[id][skillBuff.resource] = effect;
			}
		}
		else
        {
			mDicStatusEffectDic[id] = new Dictionary<string, UnityEngine.GameObject>();
			mDicStatusEffectDic[id][skillBuff.resource] = effect;
		}
		
		update();
	}
	
	public void Remove(int id, int statusId)
	{
		if (mDicStatusList.ContainsKey(id))
        {
			// Removes one occurrence, so a status added twice needs two removals before its effect
			// can go.
			mDicStatusList[id].Remove(statusId);
		}
		
		update();
	}
	
	/// <summary>
	/// Drops the army entirely and pools all its effects without going through update.
	/// </summary>
	public void Remove(int id)
	{
		mDicStatusList.Remove(id);
		
		if (!mDicStatusEffectDic.ContainsKey(id))
		{
			return;
		}
		
		foreach (var effect in mDicStatusEffectDic[id])
		{
			EffectPool.Instance.Push(effect.Key, effect.Value);
		}

		mDicStatusEffectDic.Remove(id);
	}
	
	public void Release()
	{
		foreach (Dictionary<string, UnityEngine.GameObject> gameObjs in mDicStatusEffectDic.Values)
        {
			foreach (var effect in gameObjs)
            {
				EffectPool.Instance.Push(effect.Key, effect.Value);
			}
		}
		mDicStatusEffectDic.Clear();

		mDicStatusList.Clear();
		// Unhooks effects that are still loading so a late load cannot touch the cleared tables.
		foreach (ActionEffect action in mDicActionInfo.Keys)
		{
			action.onEffectLoaded -= OnEffectLoaded;
		}
		mDicActionInfo.Clear();
	}
	
	void update()
	{
		foreach (var status in mDicStatusList)
		{
			int argmyId = status.Key;
			if (!mDicStatusEffectDic.ContainsKey(argmyId))
            {
				continue;
			}
			
			// Example: statuses 5 and 7 both use resource R; after 5 is removed, R is still in the
			// set and its effect stays.
			HashSet<string> setCurResource = new HashSet<string>();
			foreach (int nBuffId in status.Value)
			{
				cfg.SkillBuff skillBuff = cfg.SkillBuff.Get(nBuffId);
				setCurResource.Add(skillBuff.resource);
			}
			
			Dictionary<string, UnityEngine.GameObject> dicEffect = new Dictionary<string, UnityEngine.GameObject>(mDicStatusEffectDic[argmyId]);
			foreach (var effect in dicEffect)
			{
				if (!setCurResource.Contains(effect.Key))
				{
					EffectPool.Instance.Push(effect.Key, effect.Value);
					mDicStatusEffectDic[argmyId].Remove(effect.Key);
				}
			}
		}
	}
}
