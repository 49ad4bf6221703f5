/// <summary>
/// Raises OnPerformSkillUI when played and stays playing until BattleEvent.OnPerformSkillUIEnd
/// fires; that handler unsubscribes itself, finishes the action and sets IsFinishFillData.
/// </summary>
public class ActionPerformSkillUI : Action
{
	int mArmyId;
	int mSkillId;
	
	public ActionPerformSkillUI()
	{
	}
	
	public void Init(int armyId, int skillId)
	{
		mArmyId = armyId;
		mSkillId = skillId;
		m_bPlaying = false;
		m_bFinished = false;
	}
	
	public override void Play()
    {
		m_bPlaying = true;
		
		if (BattleEvent.OnPerformSkillUI != null)
        {
			BattleEvent.OnPerformSkillUI(mArmyId, mSkillId);
		}
		
		BattleEvent.OnPerformSkillUIEnd += OnPerformSkillUIEnd;
	}
	
	void OnPerformSkillUIEnd()
	{
		BattleEvent.OnPerformSkillUIEnd -= OnPerformSkillUIEnd;
		m_bPlaying = false;
		m_bFinished = true;
		
		IsFinishFillData = true;
	}
}
