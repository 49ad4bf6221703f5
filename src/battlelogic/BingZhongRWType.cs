using cfg;

namespace battlelogic
{
	/// <summary>
	/// The bingzhong a skill prefers among its targets (ActiveSkillCfg.targetBingZhong). Any puts
	/// no preference, as HeroMgr.IfBingzhongMatch matches every bingzhong to it.
	/// </summary>
	public enum BingZhongRWType
	{
		Any = BingZhong.BuXianDing,
	}
}
