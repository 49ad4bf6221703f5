/*
 * Sets one army's attack range from a battle message and raises OnArmyAttackRangeChanged. It
 * finishes within the same Play call, since nothing here waits.
 */
using System;
using battle.msg;
using cfg;

/// <summary>
/// 射程改变
/// </summary>
public class ActionAttackRangeChanged : Action
{
	int mId;
	float mAttackRange;
	
	public ActionAttackRangeChanged()
	{
	}
	
	public void Init(int id, float attackRange)
	{
		mId = id;
		mAttackRange = attackRange;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		Army army = Singleton<ArmyMgr>.Instance.Get(mId);
		army.SetAttackRange(mAttackRange);
		
		if (BattleEvent.OnArmyAttackRangeChanged != null)
		{
			BattleEvent.OnArmyAttackRangeChanged(mId);
		}
		
		m_bFinished = true;
		m_bPlaying = false;
	}
}
