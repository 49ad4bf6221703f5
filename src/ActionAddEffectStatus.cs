/*
 * Applies one status effect to an army during battle playback. It skips armies that have already
 * retreated and raises OnAddEffectStatus. The scale-change status is handled by scaling the army.
 * Any other status plays the effect named in its SkillBuff config on the army's general. When that
 * status already exists for the army, it only adds another StatusEffectMgr entry instead of
 * spawning a second effect.
 */
using System;
using UnityEngine;
using cfg;

/// <summary>
/// 状态效果
/// </summary>
public class ActionAddEffectStatus : Action
{
	int mId;
	int mStatusId;
	bool mIsMain;
	
	public ActionAddEffectStatus()
	{
	}
	
	public void Init(int id, int statusId, bool isMain)
	{
		mId = id;
		mStatusId = statusId;
		mIsMain = isMain;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		m_bFinishFillData = true;
		
		Army army = Singleton<ArmyMgr>.Instance.Get(mId);
		if (army.retreat)
		{
			m_bFinished = true;
			m_bPlaying = false;
			return;
		}
		
		if (BattleEvent.OnAddEffectStatus != null)
		{
			BattleEvent.OnAddEffectStatus(mId, mStatusId);
		}
		
		//放大缩小缓存（特殊处理）
		if (mStatusId == Consts.SCALE_CHANGE_STATUS_ID)
		{
			army.ScaleTo(1.5f, 1f);

			m_bFinished = true;
			m_bPlaying = false;
			return;
		}
		
		SkillBuff cfg = SkillBuff.Get(mStatusId);
		if (cfg.resource.Length > 0)
		{
			// An existing visual for this army and status is reused, so the action finishes at
			// once.
			if (Singleton<StatusEffectMgr>.Instance.IsExist(mId, mStatusId))
			{
				Singleton<StatusEffectMgr>.Instance.Add(mId, mStatusId);
				
				m_bFinished = true;
				m_bPlaying = false;
			}
			else
			{
				// mIsMain picks which action manager creates the effect action.
				ActionManager actionManager = mIsMain ? Singleton<BattleMgr>.Instance.MainActionManager : Singleton<BattleMgr>.Instance.ViceActionManager;
				ActionEffect actionEffect = actionManager.CreateAction(Action.Type.Effect, -1) as ActionEffect;
				// With loop true, ActionEffect finishes as soon as its effect starts, so
				// OnEffectFinish runs then while the visual stays on the general under
				// StatusEffectMgr.
				actionEffect.Init(army.general.gameObject, cfg.resource, true, 0, 0);
				actionEffect.onFinish += OnEffectFinish;
				Singleton<StatusEffectMgr>.Instance.Add(actionEffect, mId, mStatusId);
				actionEffect.Play();
			}
		}
		else
		{
			m_bFinished = true;
			m_bPlaying = false;
		}
	}

	void OnEffectFinish()
	{
		m_bFinished = true;
		m_bPlaying = false;
	}
}
