/*
 * Plays a visual effect prefab attached to a GameObject. It takes an instance from EffectPool or
 * loads the asset bundle, then parents and resets it under the node. A coroutine on the node's
 * EmptyComponent decides when the action counts as finished and when the instance returns to the
 * pool. Looping effects finish at once and are not pooled here. One-shot effects wait for their
 * duration capped by mMaxTime, and may report finished earlier at mFinishTime while the instance
 * keeps playing until the full duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using battle.msg;
using cfg;

/// <summary>
/// 特效
/// </summary>
public class ActionEffect : Action
{
	public delegate void OnEffectLoaded(ActionEffect action, GameObject effect);
	public OnEffectLoaded onEffectLoaded;
	
	GameObject mNode;
	string mResource;
	GameObject mEffect;
	bool mLoop;
	float mMaxTime;
	float mStartTime;
	float mFinishTime;
	EmptyComponent mEmptyComponent;
	
	public ActionEffect()
	{
	}
	
	public void Init(GameObject node, string resource, bool loop, float maxtime, float finishtime)
	{
		mNode = node;
		// The coroutine host lives on the node, so Unity stops the coroutine if the node is
		// destroyed or deactivated.
		mEmptyComponent = Utils.AddComponentIfNotExist<EmptyComponent>(mNode);
		mResource = resource;
		mLoop = loop;
		mMaxTime = maxtime;
		mFinishTime = finishtime;
		
		IsFinishFillData = true;
	}

	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		m_bFinishFillData = true;
		
		mEffect = Singleton<EffectPool>.Instance.Pop(mResource);
		if (mEffect)
		{
			Utils.ResetEffect(mEffect);
		}
		if (!mEffect)
		{
			Singleton<BattleResourceMgr>.Instance.AddResource(mResource);
			LoadTask task = new LoadTask();
			task.resource = mResource;
			task.type = LoadTask.ResType.AssetBundle;
			task.onLoaded = OnLoaded;
			task.onError = OnError;
			Singleton<LoadMgr>.Instance.Load(task);
		}
		else
		{
			play();
		}
		
		mStartTime = Time.time;
	}
	
	void OnLoaded(string resource, object data, object context)
	{
		AssetBundle asset = data as AssetBundle;
		
		mEffect = GameObject.Instantiate(asset.mainAsset as GameObject) as GameObject;
		mEffect.name = asset.mainAsset.name;
		
		// The new instance is registered with the pool under its resource name so later Pushes and
		// Pops can recycle it.
		Singleton<EffectPool>.Instance.AddResource(resource, mEffect);
		
		play();
	}
	
	void play()
	{
		// If the node is gone, for example destroyed during loading, nothing plays and no finished
		// flag or onFinish is set.
		if (!mNode)
		{
			return;
		}

		if (onStart != null)
		{
			onStart();
		}
		
		mEffect.SetActive(false);
		mEffect.transform.parent = mNode.transform;
		mEffect.transform.localPosition = Vector3.zero + new Vector3(0, 0.03f, 0);
		mEffect.transform.localRotation = Quaternion.identity;
		mEffect.transform.localScale = Vector3.one;
		
		// Listeners can adjust the effect while it is still inactive, before it becomes visible.
		if (onEffectLoaded != null)
		{
			onEffectLoaded(this, mEffect);
		}
		
		mEffect.SetActive(true);
		
		mEmptyComponent.StartCoroutine(playEffect());
	}

	IEnumerator playEffect()
	{
		if (mLoop)
		{
			m_bFinished = true;
			m_bPlaying = false;
			if (onFinish != null)
			{
				onFinish();
			}
			yield return 0;
		}
		else
		{
			float duration = Utils.GetEffectDuration(mEffect, !mLoop);
			
			// Worked example: duration 2, mMaxTime 3, mFinishTime 0.5 gives wait 2 > 0.5, so it
			// finishes after 0.5 s and is pooled 1.5 s later; with mFinishTime 0 it finishes and
			// is pooled after 2 s; an mMaxTime of 0 caps any positive duration to 0.
			if (duration > mMaxTime)
			{
				duration = mMaxTime;
			}
			float wait = duration;
			
			if (wait <= mFinishTime || mFinishTime == 0)
			{
				if (mFinishTime > 0)
				{
					wait = mFinishTime;
				}
				yield return new WaitForSeconds(wait);
				
				m_bFinished = true;
				m_bPlaying = false;
				if (onFinish != null)
				{
					onFinish();
				}
				
				Singleton<EffectPool>.Instance.Push(mResource, mEffect);
			}
			else
			{
				yield return new WaitForSeconds(mFinishTime);
				
				m_bFinished = true;
				m_bPlaying = false;
				if (onFinish != null)
				{
					onFinish();
				}
				
				yield return new WaitForSeconds(wait - mFinishTime);
				
				Singleton<EffectPool>.Instance.Push(mResource, mEffect);
			}
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// On a load failure the action still finishes and runs onFinish.
	/// </summary>
	void OnError(string resource, string error, object context)
	{
		GameObject.Destroy(mEffect);
		
		m_bFinished = true;
		m_bPlaying = false;
		if (onFinish != null)
		{
			onFinish();
		}
	}
}
