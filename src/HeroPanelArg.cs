/*
 * Carries the options for opening a hero panel: its mode (from the TYPE_ constants), how many
 * heroes may be selected, and which heroes are shown, hidden, preselected or sorted.
 */
using System.Collections.Generic;
using battlelogic;

public class HeroPanelArg
{
    public const int TYPE_HERO_LIST = 0;

    public const int TYPE_HERO_PRACTICE = 1;

    public const int TYPE_HERO_EVOLVE = 2;

    public const int TYPE_FORMATION = 3;

    public const int TYPE_SELL_HERO = 4;

    public const int TYPE_DECOMPOSE_HERO = 5;

    public const int TYPE_MAX = 6;
    //面板类型
    public int type;

    public int selectMax = 1;

    /// <summary>
    /// -1 means no hero is preselected.
    /// </summary>
    public long selectHeroId = -1L;

    //初始阵容
    public List<long> heroList;

    //需要过滤掉的英灵
    public HashSet<long> filteredHeros;

    //已经被选中的英灵
    public HashSet<long> selectedHeros;

    public object extra;

    public BetterList<HeroInfo>.CompareFunc cmp;
    //是否包含被锁定的英灵
    public bool includeLocked;
}
