/*
 * Recycles effect GameObjects per resource key. Push resets, deactivates and queues an effect. Pop
 * hands back the oldest queued one, or instantiates a copy of the template registered with
 * AddResource. Clear destroys everything and releases the templates through LoadMgr.
 */
using System.Collections.Generic;

public class EffectPool : Singleton<EffectPool>
{
	readonly Dictionary<string, LinkedList<UnityEngine.GameObject> > mDicEffect = new Dictionary<string, LinkedList<UnityEngine.GameObject> >();
	readonly Dictionary<string, UnityEngine.GameObject > mDicResource = new Dictionary<string, UnityEngine.GameObject>();
	
	public EffectPool()
	{
	}
	
	public void Push(string resource, UnityEngine.GameObject effect)
	{
        Utils.ResetEffect(effect);

		effect.SetActive(false);
		if (!mDicEffect.ContainsKey(resource))
		{
			mDicEffect[resource] = new LinkedList<UnityEngine.GameObject>();
			mDicEffect[resource].AddLast(effect);
		}
		else
		{
			// check it exist already
			foreach (UnityEngine.GameObject effect2 in mDicEffect[resource])
			{
				// Pushing the same object twice keeps one entry, so it cannot be popped to two
				// users.
				if (effect2 == effect)
				{
					return;
				}
			}
			
			mDicEffect[resource].AddLast(effect);
		}
	}
	
	public UnityEngine.GameObject Pop(string resource)
	{
		if (!mDicEffect.ContainsKey(resource))
		{
			if (!mDicResource.ContainsKey(resource))
			{
				return null;
			}
			
			// Instantiate names the copy with a "(Clone)" suffix, so the template's name is
			// restored here.
			UnityEngine.GameObject effect = UnityEngine.Object.Instantiate(mDicResource[resource]) as UnityEngine.GameObject;

            effect.name = mDicResource[resource].name;

			return effect;
		}
		else
		{
			// An emptied queue falls back to a fresh instance, and null comes back when no
			// template is known.
			if (mDicEffect[resource].Count == 0)
			{
				if (!mDicResource.ContainsKey(resource))
				{
					return null;
				}
				
				return UnityEngine.Object.Instantiate(mDicResource[resource]) as UnityEngine.GameObject;
			}
			
			// Pooled objects come back still inactive from Push.
			UnityEngine.GameObject effect = mDicEffect[resource].First.Value;
			mDicEffect[resource].RemoveFirst();
			
			return effect;
		}
	}
	
	public void AddResource(string resource, UnityEngine.GameObject effect)
	{
		mDicResource[resource] = effect;
	}
	
	public void Clear()
	{
		foreach (LinkedList<UnityEngine.GameObject> effect in mDicEffect.Values)
        {
			foreach (UnityEngine.GameObject effect2 in effect)
            {
				UnityEngine.Object.Destroy(effect2);
			}
		}
		mDicEffect.Clear();
		
		foreach (KeyValuePair<string, UnityEngine.GameObject> pair in mDicResource)
        {
			Singleton<LoadMgr>.Instance.ReleaseResource(pair.Key);
			UnityEngine.Object.Destroy(pair.Value);
		}

		mDicResource.Clear();
	}
}
