namespace battlelogic
{
	/// <summary>
	/// Script ids of the messages a skill queues with Battle.addScript; BattleMgr.OnBattleScript
	/// switches on the same numbers.
	/// </summary>
	public enum ScriptType
	{
		HPChanged = 2,
		PerformSkill = 3,
		PerformSkillEnd = 21,
		SkillCoolBegin = 24,
		SkillCoolEnd = 25,
	}
}
