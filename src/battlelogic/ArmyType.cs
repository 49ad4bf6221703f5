using battle.msg;

namespace battlelogic
{
	/// <summary>
	/// BattleArmyInfo.type: which table typeId is looked up in.
	/// </summary>
	public enum ArmyType
	{
		HERO = BattleArmyInfo.TYPE_HERO,
		NPC = BattleArmyInfo.TYPE_NPC,
	}
}
