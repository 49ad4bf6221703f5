using UnityEngine;
using System.Collections.Generic;
using battlelogic;

/// <summary>
/// Static hooks that HeroMgr and HeroInfo raise when the player's heroes change. Each is null while
/// nothing listens, so raise it only after a null check.
/// </summary>
public class HeroEvent
{
	public delegate void HeroInfoDelegate(HeroInfo heroInfo);

	public static HeroInfoDelegate addHero;				// 新增武将
	public static Utils.LongDelegate removeHero;		// 删除武将, heroId
	public static Utils.LongDelegate OnHeroLockChanged;	// 加锁/解锁, heroId
	public static Utils.LongDelegate OnHeroEvolve;		// 进化成功, heroId
	public static Utils.IntDelegate OnHeroComposed;		// 碎片合成武将, heroTypeId
	public static HeroInfoDelegate heroPropsChanged;	// 等级或经验改变
	public static HeroInfoDelegate heroSkillChanged;	// 技能改变

	/// <summary>
	/// Heroes picked on the selection screen and not yet used; null when nothing is picked. The
	/// formation screen clears it once it has placed the pick.
	/// </summary>
	public static HashSet<long> selectedHeroIds;
}
