/*
 * Applies an HP change to an army. It reports mHpChanged as a skill result, adds mRealHpChanged to
 * hp, then raises OnArmyHpChanged with both values, finishing immediately.
 */
using System;
using battle.msg;
using cfg;

/// <summary>
/// 血量改变
/// </summary>
public class ActionHpChanged : Action
{
	int mId;
	int mHpChanged;
	int mRealHpChanged;
	bool mIsMain;
	
	public ActionHpChanged()
	{
	}
	
	public void Init(int id, int hpChanged, int realHpChanged, bool isMain)
	{
		mId = id;
		mHpChanged = hpChanged;
		mRealHpChanged = realHpChanged;
		mIsMain = isMain;
	}

	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		Army army = Singleton<ArmyMgr>.Instance.Get(mId);
		
		if (BattleEvent.OnPerformSkillResult != null)
		{
			BattleEvent.OnPerformSkillResult(mId, 0, mHpChanged, false);
		}
		
		// Only the real amount changes hp; mHpChanged is only passed to listeners.
		army.hp += mRealHpChanged;
		if (BattleEvent.OnArmyHpChanged != null)
		{
			BattleEvent.OnArmyHpChanged(mId, mHpChanged, mRealHpChanged);
		}
		
		m_bFinished = true;
		m_bPlaying = false;
	}
}
