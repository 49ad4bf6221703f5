/// <summary>
/// Writes the stored shiqi to the army, raises OnArmyShiqiChanged if it has subscribers, and
/// finishes inside Play, never remaining in the playing state.
/// </summary>
public class ActionShiqiChanged : Action
{
	int mId;
	int mShiqi;

	public ActionShiqiChanged()
	{
	}
	
	public void Init(int id, int shiqi)
	{
		mId = id;
		mShiqi = shiqi;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		Army army = ArmyMgr.Instance.Get(mId);
		army.shiqi = mShiqi;
		if (BattleEvent.OnArmyShiqiChanged != null)
        {
			BattleEvent.OnArmyShiqiChanged(mId);
		}
		
		m_bFinished = true;
		m_bPlaying = false;
	}
}
