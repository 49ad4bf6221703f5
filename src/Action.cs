/// <summary>
/// Base type of the battle action tree: ActionManager or a composite's Add assigns the ID and
/// parent, subclasses drive the finished and playing flags from Play and Update, and every virtual
/// member here is empty. IsFinishFillData is an auto-property, separate from the m_bFinishFillData
/// field.
/// </summary>
public class Action
{
	public delegate void OnFinish();
	public OnFinish onFinish;
	
	public delegate void OnStart();
	public OnStart onStart;
	
	public enum Type
	{
		HpChanged = 0,
		PerformSkill,
		FightEnd,
		Die,
		SpeedChanged,
		AttackRangeChanged,
		AddEffectStatus,
		RemoveEffectStatus,
		ShiqiChanged,
		Effect,
        AddBackup,
		HittenEffect,
		PerformSkillUI
	}
	
	public int ID { get; set; }
	public Action parent { get; set;}
	
	protected bool m_bFinished = false;
	protected bool m_bPlaying = false;
	protected bool m_bFinishFillData = false;
	
	
	public virtual void Play()
    {
	}
	
	public bool IsFinished()
	{
		return m_bFinished;
	}
	
	public bool IsPlaying()
	{
		return m_bPlaying;
	}
	
	public bool IsFinishFillData { get; set; }
	
	public virtual void Add(Action action)
    {
	}
	
	public virtual void Clear()
    {
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void RemoveAction(Action action)
    {
	}
}
