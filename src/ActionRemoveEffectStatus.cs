/*
 * Removes one status from an army within Play and finishes immediately. The scale-change status
 * only rescales the army back to 1 and bypasses StatusEffectMgr.
 */
using System.Collections.Generic;

public class ActionRemoveEffectStatus : Action
{
	int mId;
	int mStatusId;
	
	public ActionRemoveEffectStatus()
	{
	}
	
	public void Init(int id, int statusId)
	{
		mId = id;
		mStatusId = statusId;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		if (mStatusId == cfg.Consts.SCALE_CHANGE_STATUS_ID)
        {
			Army army = ArmyMgr.Instance.Get(mId);
			army.ScaleTo(1.0f, 1.0f);

            m_bFinished = true;
            m_bPlaying = false;

			return;
		}
		
		StatusEffectMgr.Instance.Remove(mId, mStatusId);
		
		m_bFinished = true;
		m_bPlaying = false;
	}
}
