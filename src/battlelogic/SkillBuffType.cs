using cfg;

namespace battlelogic
{
	/// <summary>
	/// The kinds of SkillBuff.type that change a buff's chance and duration: Good by the BUFF_
	/// slots, Bad by the DEBUFF_ slots and Zhibu_Bad, a harmful status, by the STATUS_ slots.
	/// </summary>
	public enum SkillBuffType
	{
		Good = BuffType.positiveBuff,
		Bad = BuffType.negativeBuff,
		Zhibu_Bad = BuffType.negativeStatus,
	}
}
