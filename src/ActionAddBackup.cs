/*
 * Battle playback step that creates a reserve army for one side from a hero and raises
 * OnCreateBackupArmy with the hero id. It stays playing until OnCreateBackupArmyEnd fires, then
 * unsubscribes and marks itself finished.
 */
using UnityEngine;
using System;
using battle.msg;
using cfg;

/// <summary>
/// 新增备战
/// </summary>
public class ActionAddBackup : Action
{
	bool mIsAttacker;
	Hero mHero;
	
	public ActionAddBackup()
	{
	}
	
	public void Init(bool isAttacker, Hero hero)
	{
		mIsAttacker = isAttacker;
		mHero = hero;

		m_bFinishFillData = true;
		m_bPlaying = false;
		m_bFinished = false;
	}

	public override void Play()
	{
		m_bPlaying = true;
		m_bFinished = false;
		Singleton<ArmyMgr>.Instance.CreateBackupArmy(mIsAttacker, mHero);
		
		if (BattleEvent.OnCreateBackupArmy != null)
		{
			BattleEvent.OnCreateBackupArmy(mHero.id);
		}
		
		// The end handler is attached only after the creation call and the start event, so it
		// catches only a later OnCreateBackupArmyEnd.
		BattleEvent.OnCreateBackupArmyEnd += OnCreateBackupArmyEnd;
	}

	void OnCreateBackupArmyEnd()
	{
		BattleEvent.OnCreateBackupArmyEnd -= OnCreateBackupArmyEnd;

		m_bFinished = true;
		m_bPlaying = false;
	}
}
