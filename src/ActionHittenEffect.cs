/*
 * Hit reaction that completes within Play. It can shake the camera found by the name "Main Camera"
 * with a coroutine hosted on that camera. It can also explode the army unless the army has already
 * retreated.
 */
using System;
using UnityEngine;
using cfg;

/// <summary>
/// 受击动作（震屏、爆破）
/// </summary>
public class ActionHittenEffect : Action
{
	bool mExplode;
	bool mVibrate;
	int mId;
	
	public ActionHittenEffect()
	{
	}
	
	public void Init(int id, bool explode, bool vibrate)
	{
		mId = id;
		mExplode = explode;
		mVibrate = vibrate;
		
		m_bPlaying = false;
		m_bFinished = false;
	}

	public override void Play()
	{
		m_bPlaying = true;
		
		IsFinishFillData = true;
		
		if (mVibrate)
		{
			GameObject camera = GameObject.Find("Main Camera");
			EmptyComponent emptyCmp = Utils.AddComponentIfNotExist<EmptyComponent>(camera);
			// The shake keeps running after this action reports finished.
			emptyCmp.StartCoroutine(Utils.Vibration(camera, 0.15f, 1f, 3f));
		}

		if (mExplode)
		{
			Army army = Singleton<ArmyMgr>.Instance.Get(mId);
			if (!army.retreat)
			{
				army.Explode();
			}
		}
		
		m_bPlaying = false;
		m_bFinished = true;
	}
}
