namespace cfg
{
/// <summary>
/// Trigger conditions of scenario dialogues, the keys ScenarioMgr.IsTriggerScenario looks up.
/// </summary>
public class ScenarioTriggerCfg
{
	/// <summary>
	/// Fixed codes, the same numbers as ScenarioCondition.
	/// </summary>
	public sealed class Trigger
	{
		public const int BattleEnd = ScenarioCondition.afterBattle; //战斗结束后对话
	}
}
}
