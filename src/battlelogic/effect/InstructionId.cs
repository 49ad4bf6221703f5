namespace battlelogic.effect
{
	/// <summary>
	/// Script ids of the messages an effect queues with Battle.addScript; BattleMgr.OnBattleScript
	/// switches on the same numbers.
	/// </summary>
	public enum InstructionId
	{
		HpChanged = 2,
		SpeedChanged = 7,
		ShiqiChange = 19,
	}
}
