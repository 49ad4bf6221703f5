using battle.msg;

namespace battlelogic
{
	/// <summary>
	/// How a skill landed on one target, sent as PerformResult.result.
	/// </summary>
	public enum PerformType
	{
		NormalHit = PerformResult.Hit,
		Baoji = PerformResult.Baoji,
		Dodge = PerformResult.Miss,
	}
}
