/*
 * Plays an army's death. An army not yet retreated is retreated through ArmyMgr, and the action
 * waits for OnArmyDieEnd. An army already retreated finishes immediately.
 */
using System;
using cfg;

/// <summary>
/// 死亡
/// </summary>
public class ActionDie : Action
{
	int mId;
	
	public ActionDie()
	{
	}
	
	public void Init(int id)
	{
		mId = id;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		m_bFinished = false;
		
		Army army = Singleton<ArmyMgr>.Instance.Get(mId);
		if (!army.retreat)
		{
			// Subscribed before Retreat so an end event raised during Retreat is still caught.
			BattleEvent.OnArmyDieEnd += OnArmyDieEnd;
			Singleton<ArmyMgr>.Instance.Retreat(mId);
		}
		else
		{
			m_bFinished = true;
			m_bPlaying = false;
		}
	}

	void OnArmyDieEnd()
	{
		BattleEvent.OnArmyDieEnd -= OnArmyDieEnd;

		m_bFinished = true;
		m_bPlaying = false;
	}
}
