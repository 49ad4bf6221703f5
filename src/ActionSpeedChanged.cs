/// <summary>
/// Sets the army's speed inside Play and finishes immediately, so it never stays playing.
/// </summary>
public class ActionSpeedChanged : Action
{
	int mId;
	float mSpeed;

	public ActionSpeedChanged()
	{
	}
	
	public void Init(int id, float speed)
	{
		mId = id;
		mSpeed = speed;
	}
	
	public override void Play()
	{
		m_bFinishFillData = true;
		m_bPlaying = true;
		
		Army army = ArmyMgr.Instance.Get(mId);
		army.speed = mSpeed;
		
		m_bFinished = true;
		m_bPlaying = false;
	}
}
