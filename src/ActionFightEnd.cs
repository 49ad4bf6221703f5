/*
 * Final playback step. Play records the start time, and once Update sees more than one second pass
 * it finishes, asks BattleMgr to send the result and raises OnFightEnd.
 */
using System;
using UnityEngine;

/// <summary>
/// 战斗结束
/// </summary>
public class ActionFightEnd : Action
{
	const float DELAY = 1f;
	float mCurTime;
	
	public ActionFightEnd()
	{
	}

	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		mCurTime = Time.time;
	}

	public override void Update()
	{
		if (!m_bPlaying || m_bFinished) return;

		// 播放完动作后，延时1秒显示结果
		if (Time.time - mCurTime > DELAY)
		{
			m_bPlaying = false;
			m_bFinished = true;
			
			Singleton<BattleMgr>.Instance.SendResult();
			
			if (BattleEvent.OnFightEnd != null)
			{
				BattleEvent.OnFightEnd();
			}
		}
	}
}
