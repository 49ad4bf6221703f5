public class ActionSimple : Action
{
	public Utils.VoidDelegate Do;
	
	public ActionSimple()
	{
		// -1 keeps it out of any parent lookup in ActionManager.
		ID = -1;
	}
	
	public override void Play()
    {
		m_bFinishFillData = true;
		m_bPlaying = true;

        // do at the first invoking time
		Do();

        // next time this action is invoked, not do again, because m_bFinished is true after this calling
		m_bFinished = true;
		m_bPlaying = false;
	}
}
