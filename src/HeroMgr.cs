/*
 * Keeps the client's copy of the player's owned heroes and their permanently activated bonds
 * (lianXie), and answers queries about levels, evolution, skills and bonds from that state. Init
 * subscribes the server message and event handlers, builds the evolution tables from constants and
 * merges three skill config tables into one lookup, so it has to run before the evolution and
 * skill queries are used. An SAllHeroes message replaces both the hero map and the bond map, while
 * add, remove, lock, practice, bond and evolve messages patch single entries. After changes that
 * can affect a hero, that hero's UpdateAllExtraEffects is called. Evolve and ComposeHero only send
 * a request, and the server's reply is applied by the matching handler.
 */
using cfg;
using hero.msg;
using formation.msg;
using practice.msg;
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

public class HeroMgr : Singleton<HeroMgr>
{
    /// <summary>
    /// Orders heroes by Zhanli, smallest first: the result is negative when x has the lower value
    /// and zero when both are equal.
    /// </summary>
    private class HeroCmp : IComparer<HeroInfo>
    {
        public int Compare(HeroInfo x, HeroInfo y)
        {
            return x.Zhanli - y.Zhanli;
        }
    }

    /// <summary>
    /// Set only by SetCurHero and read back by GetCurHero; the session and full-sync handlers leave
    /// it untouched.
    /// </summary>
    private HeroInfo mCurHero;
    //hero id 到 hero的映射
    private readonly Dictionary<long, HeroInfo> m_heros = new Dictionary<long, HeroInfo>();
    /// <summary>
    /// Passive, main-hero and active skill configs merged into one id lookup, so GetSkillCfg does
    /// not need to know which table a skill came from.
    /// </summary>
    private readonly Dictionary<int, SkillCfg> mSkillCfgs = new Dictionary<int, SkillCfg>();

    /// <summary>
    /// Each handler is attached with +=, so a second call would subscribe every handler twice and
    /// append five more entries to each evolution list.
    /// </summary>
    public void Init()
    {
        SAllHeroes.handler += OnAllHeros;
        SAddHero.handler += OnAddHero;
        SRemoveHero.handler += OnRemoveHero;
        SHeroSyncSkill.handler += OnHeroSyncSkill;
        SHeroExpChanged.handler += OnHeroExpChanged;
        SEvolve.handler += OnHeroEvolve;
        SHeroLianXie.handler += OnSHeroLianXie;
        OnlineEvent.OnCloseSession += OnCloseSession;
        OnlineEvent.onLoginFinished += OnLoginFinished;
        EquipmentEvent.OnHeroEquipPropChanged += OnNeedUpdateHeroEffects;
        FormationEvent.OnFormationChanged += OnFormationChanged;
        SSynthesisHero.handler += OnSSynthesisHero;
        SLockHero.handler += OnSLockHero;
        SUnLockHero.handler += OnSUnlockHero;
        SXiuLian.handler += OnSXiuLian;


        // Grows the three evolution lists to HERO_EVOLVE_MAX_LEVEL entries; indexes 0 to 4 are
        // then written directly, so that constant must be at least 5 or the assignments below
        // throw.
        for (int i = 0; i < Consts.HERO_EVOLVE_MAX_LEVEL; i++)
        {
            evolveHeroNums.Add(0);
            mListEvolveMaterialNum.Add(0);
            mListEvolveHeroLevel.Add(0);
        }
        // Running totals: entry k holds the material heroes needed for all steps up to k+1; for
        // example, per-step counts of 1, 2 and 3 give 1, 3 and 6.
        evolveHeroNums[0] = Consts.HERO_EVOLVE1_HERO_NUM;
        evolveHeroNums[1] = Consts.HERO_EVOLVE2_HERO_NUM + evolveHeroNums[0];
        evolveHeroNums[2] = Consts.HERO_EVOLVE3_HERO_NUM + evolveHeroNums[1];
        evolveHeroNums[3] = Consts.HERO_EVOLVE4_HERO_NUM + evolveHeroNums[2];
        evolveHeroNums[4] = Consts.HERO_EVOLVE5_HERO_NUM + evolveHeroNums[3];

        // Per-step material counts, unlike the running totals above.
        mListEvolveMaterialNum[0] = Consts.HERO_EVOLVE1_HERO_NUM;
        mListEvolveMaterialNum[1] = Consts.HERO_EVOLVE2_HERO_NUM;
        mListEvolveMaterialNum[2] = Consts.HERO_EVOLVE3_HERO_NUM;
        mListEvolveMaterialNum[3] = Consts.HERO_EVOLVE4_HERO_NUM;
        mListEvolveMaterialNum[4] = Consts.HERO_EVOLVE5_HERO_NUM;

        mListEvolveHeroLevel[0] = Consts.HERO_EVOLVE1_HERO_LEVEL;
        mListEvolveHeroLevel[1] = Consts.HERO_EVOLVE2_HERO_LEVEL;
        mListEvolveHeroLevel[2] = Consts.HERO_EVOLVE3_HERO_LEVEL;
        mListEvolveHeroLevel[3] = Consts.HERO_EVOLVE4_HERO_LEVEL;
        mListEvolveHeroLevel[4] = Consts.HERO_EVOLVE5_HERO_LEVEL;
        heroId2LianXie.Clear();


        mSkillCfgs.Clear();

        //把装备技能添加到字典
        Dictionary<int, PassiveSkillCfg> passiveskill = PassiveSkillCfg.GetAll();
        // Dictionary.Add throws on a repeated key, so a skill id may appear in only one of the
        // three tables.
        foreach (KeyValuePair<int, PassiveSkillCfg> v in passiveskill)
        {
            mSkillCfgs.Add(v.Key, v.Value);
        }

        //把武将技能添加到字典

        Dictionary<int, MainHeroSkillCfg> mainHeroskill = MainHeroSkillCfg.GetAll();
        foreach (KeyValuePair<int, MainHeroSkillCfg> v in mainHeroskill)
        {
            mSkillCfgs.Add(v.Key, v.Value);
        }

        Dictionary<int, ActiveSkillCfg> activeskill = ActiveSkillCfg.GetAll();
        foreach (KeyValuePair<int, ActiveSkillCfg> v in activeskill)
        {
            mSkillCfgs.Add(v.Key, v.Value);
        }
    }


    /// <summary>
    /// Ignored for heroes not in the map; OnHeroLockChanged fires only after the Locked flag has
    /// been set.
    /// </summary>
    private void OnSLockHero(SLockHero msg)
    {
        HeroInfo info = null;
        if (m_heros.TryGetValue(msg.heroId, out info))
        {
            info.Locked = true;
            if (HeroEvent.OnHeroLockChanged != null)
            {
                HeroEvent.OnHeroLockChanged(msg.heroId);
            }
        }
    }


    /// <summary>
    /// Copies the practice add-on, level and experience from the server, then recalculates the
    /// hero's extra effects; unknown hero ids are ignored.
    /// </summary>
    private void OnSXiuLian(SXiuLian msg)
    {
        HeroInfo info = null;
        if (m_heros.TryGetValue(msg.targetHeroId, out info))
        {
            info.AddOn = msg.addOn;
            info.XiuLianLevel = msg.xiuLianLevel;
            info.XiuLianExp = msg.xiuLianExp;
            info.UpdateAllExtraEffects();
        }
    }

    /// <summary>
    /// Mirror of OnSLockHero that clears the flag instead of setting it.
    /// </summary>
    private void OnSUnlockHero(SUnLockHero msg)
    {
        HeroInfo info = null;
        if (m_heros.TryGetValue(msg.heroId, out info))
        {
            info.Locked = false;
            if (HeroEvent.OnHeroLockChanged != null)
            {
                HeroEvent.OnHeroLockChanged(msg.heroId);
            }
        }
    }

    //英灵ID对应的标识列表
    private readonly Dictionary<long, HashSet<int>> heroId2LianXie = new Dictionary<long, HashSet<int>>();
    /// <summary>
    /// Cumulative material counts, filled in Init and read by GetEvolveTotalMaterialHeroNum.
    /// </summary>
    private readonly List<int> evolveHeroNums = new List<int>();
    /// <summary>
    /// Material heroes needed for the single step out of evolve level k, read by
    /// GetEvolveMaterialHeroNum and CanHeroEvolve.
    /// </summary>
    private readonly List<int> mListEvolveMaterialNum = new List<int>();
    /// <summary>
    /// Per-level hero level thresholds, used by GetEvolveHeroLevel and GetEvolveLevelByLevel.
    /// </summary>
    private readonly List<int> mListEvolveHeroLevel = new List<int>();

    /// <summary>
    /// The bond set is created on first use and records the bond even if the hero is not in the
    /// map; effects are recalculated only when the hero is present.
    /// </summary>
    private void OnSHeroLianXie(SHeroLianXie msg)
    {
        HashSet<int> lianXies = null;
        if (!heroId2LianXie.TryGetValue(msg.targetHeroId, out lianXies))
        {
            lianXies = new HashSet<int>();
            heroId2LianXie.Add(msg.targetHeroId, lianXies);
        }
        lianXies.Add(msg.lianXieId);

        HeroInfo heroInfo = this.GetHero(msg.targetHeroId);
        if (heroInfo != null)
        {
            heroInfo.UpdateAllExtraEffects();
        }
    }

    //英灵是否被锁定
    public bool IsLocked(long heroId)
    {
        HeroInfo info = null;
        if (m_heros.TryGetValue(heroId, out info))
        {
            return info.Locked;
        }
        return false;
    }


    //进化需要的所有英灵
    public int GetEvolveTotalMaterialHeroNum(int evolveLevel)
    {
        if (evolveLevel == 0)
        {
            return 0;
        }

        // Level n reads the running total at index n-1; for example, with per-step counts 1 and 2,
        // level 2 returns 3.
        return evolveHeroNums[evolveLevel - 1];
    }

    //羁绊索引表获取英灵类型
    public HashSet<int> GetLianXieHeroes(int lianXieId)
    {
        HeroLianXieCfg heroLianXieCfg = HeroLianXieCfg.Get(lianXieId);
        // Returns a fresh copy of the bond's hero type ids, so callers may remove entries without
        // touching the config.
        return new HashSet<int>(heroLianXieCfg.heroTypeIds);
    }

    //是否已激活了某一指定的羁绊
    public bool IsActiveForever(long heroId, int lianXieId)
    {
        // Checks only permanently activated bonds; temporary bonds from the formation are handled
        // by GetLianXie.
        if (this.heroId2LianXie.ContainsKey(heroId))
        {
            return this.heroId2LianXie[heroId].Contains(lianXieId);
        }
        return false;
    }

    /// <summary>
    /// Never returns null: an empty set when the hero has no permanent bonds, otherwise a copy that
    /// callers may modify.
    /// </summary>
    public HashSet<int> GetForeverLianXie(long heroId)
    {
        HashSet<int> lianXies = new HashSet<int>();
        HashSet<int> lianXies2 = null;
        if (this.heroId2LianXie.TryGetValue(heroId, out lianXies2))
        {
            lianXies = new HashSet<int>(lianXies2);
        }
        return lianXies;
    }
    /// <summary>
    /// 获取英灵可激活的羁绊ID集合（永久和临时）
    /// </summary>
    /// <param name="heroId"></param>
    /// <returns></returns>
    public HashSet<int> GetLianXie(long heroId, HashSet<int> heroTypesInForm = null, HashSet<long> heroesInForm = null)
    {
        // Starts from a copy of the permanent bonds, so adding temporary ones never changes
        // heroId2LianXie.
        HashSet<int> lianXies = new HashSet<int>();
        HashSet<int> lianXies2 = null;
        if (this.heroId2LianXie.TryGetValue(heroId, out lianXies2))
        {
            lianXies = new HashSet<int>(lianXies2);
        }
        // Temporary bonds count only for a hero in the live formation or in the caller-supplied
        // heroesInForm set.
        if (Singleton<FormationMgr>.Instance.IsHeroInFormation(heroId) || (heroesInForm != null && heroesInForm.Contains(heroId)))
        {
            //只有阵容中的英灵可以激活临时羁绊
            HeroInfo info = this.GetHero(heroId);
            // GetHero returns null for an id not in the map, so the hero has to be owned before it
            // reaches this branch.
            HashSet<int> list = this.GetLianXie(info.TypeId);
            if (list != null)
            {
                // Bonds already active permanently are removed from the candidates so they are not
                // checked again.
                if (lianXies != null)
                {
                    foreach (int v in lianXies)
                    {
                        list.Remove(v);
                    }
                }
                if (list.Count > 0)
                {
                    // When the caller passes no type set, it is built from the troops of the
                    // current formation.
                    if (heroTypesInForm == null)
                    {
                        Formation formation = Singleton<FormationMgr>.Instance.GetFormation();
                        heroTypesInForm = new HashSet<int>();
                        foreach (Troop troop in formation.troops)
                        {
                            heroTypesInForm.Add(troop.heroTypeId);
                        }
                    }
                    foreach (int v in list)
                    {
                        HeroLianXieCfg cfg = HeroLianXieCfg.Get(v);
                        HashSet<int> heroTypeIds = this.GetLianXieHeroes(cfg.id);
                        // A bond becomes temporarily active only if every hero type it lists is
                        // present in the formation's type set.
                        if (heroTypeIds.IsSubsetOf(heroTypesInForm))
                        {
                            if (lianXies == null)
                            {
                                lianXies = new HashSet<int>();
                            }
                            lianXies.Add(v);
                        }
                    }
                }
            }
        }
        return lianXies;
    }


    //是否拥有某英灵
    public bool HasHero(long heroId)
    {
        return GetHero(heroId) != null;
    }

    //是否拥有有羁绊或者具有羁绊潜力的英灵
    public bool HasHeroForJiBan()
    {
        Dictionary<long, HeroInfo>.ValueCollection c = GetAll().Values;
        foreach (HeroInfo heroCfg in c)
        {
            // True as soon as any owned hero has reached the evolve level at which bonds open.
            if (heroCfg.EvolveLevel >= Consts.OPEN_JIBAN_HERO_EVOLVE_LEVEL)
            {
                return true;
            }
        }

        return false;
    }

    //根据英灵类型获取羁绊index
    public HashSet<int> GetLianXie(int heroTypeId)
    {
        HeroCfg heroCfg = HeroCfg.Get(heroTypeId);
        // Returns null rather than an empty set when the hero type has no bonds configured;
        // otherwise a fresh copy.
        if (heroCfg.lianXieIds.Count > 0)
        {
            return new HashSet<int>(heroCfg.lianXieIds);
        }
        return null;
    }

    //是否已激活某一指定的羁绊
    public bool HasLianXie(long heroId, int lianXieId)
    {
        HashSet<int> lxs = null;
        if (this.heroId2LianXie.TryGetValue(heroId, out lxs))
        {
            return lxs.Contains(lianXieId);
        }
        return false;
    }

    //获取相同类型英灵的数量
    public int GetHeroNum(int heroTypeId)
    {
        int ret = 0;

        // Linear scan of all owned heroes, counting those whose TypeId matches.
        foreach (var n in m_heros)
        {
            HeroInfo hero = n.Value;
            if (hero.TypeId == heroTypeId)
            {
                ++ret;
            }
        }

        return ret;
    }

    //拥有的英灵个数
    public int HeroNum
    {
        // Counts every owned hero, whatever its type.
        get { return GetAll().Count; }
    }

    /// <summary>
    /// Recalculates extra effects for every owned hero once login has finished.
    /// </summary>
    private void OnLoginFinished()
    {
        foreach (var hero in m_heros.Values)
        {
            hero.UpdateAllExtraEffects();
        }
    }

    /// <summary>
    /// Raised on equipment property changes; ids not in the map are ignored.
    /// </summary>
    private void OnNeedUpdateHeroEffects(long heroId)
    {
        HeroInfo hero = GetHero(heroId);
        if (hero != null)
        {
            hero.UpdateAllExtraEffects();
        }
    }

    /// <summary>
    /// Only heroes in the formation after the change are recalculated; heroes that just left it are
    /// not visited.
    /// </summary>
    private void OnFormationChanged()
    {
        List<Troop> troops = Singleton<FormationMgr>.Instance.GetFormation().troops;
        for (int i = 0, count = troops.Count; i < count; i++)
        {
            Troop troop = troops[i];
            HeroInfo hero = GetHero(troop.heroId);
            if (hero != null)
            {
                hero.UpdateAllExtraEffects();
            }
        }
    }

    /// <summary>
    /// Only the hero map is cleared here; the bond map is reset by the next OnAllHeros.
    /// </summary>
    private void OnCloseSession()
    {
        m_heros.Clear();
    }

    //根据id获取技能配置
    public SkillCfg GetSkillCfg(int id)
    {
        SkillCfg cfg = null;
        // Returns null for an unknown skill id.
        mSkillCfgs.TryGetValue(id, out cfg);
        return cfg;
    }

    //获取拥有的所有武将的映射
    public Dictionary<long, HeroInfo> GetAll()
    {
        // Returns the live map, so any change a caller makes alters the manager's state.
        return m_heros;
    }

    //获取所有武将的列表
    public List<HeroInfo> getAllList()
    {
        // A snapshot list: later adds or removals in the map do not show up in it.
        return new List<HeroInfo>(m_heros.Values);
    }

    //把所有武将信息放入heros里
    public void GetAllList(BetterList<HeroInfo> heros)
    {
        // Appends to the caller's list without clearing it first.
        foreach (HeroInfo v in m_heros.Values)
        {
            heros.Add(v);
        }
    }

    /// <summary>
    /// Adds every owned hero id to the caller's set; ids already there stay once, as a HashSet
    /// keeps no duplicates.
    /// </summary>
    public void GetAll(HashSet<long> heroIds)
    {
        foreach (long v in m_heros.Keys)
        {
            heroIds.Add(v);
        }
    }

    //根据ID获取HeroInfo
    public HeroInfo GetHero(long id)
    {
        HeroInfo hero = null;
        // Null when the id is not owned.
        m_heros.TryGetValue(id, out hero);
        return hero;
    }

    //获取当前选择的英雄
    public HeroInfo GetCurHero()
    {
        return mCurHero;
    }

    //设置当前选择的英雄
    public void SetCurHero(long id)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that is not owned.
        mCurHero = m_heros[id];
    }

    /// <summary>
    /// A limit of 5 accepts any value, a limit of 4 accepts anything but 2, and any other limit
    /// needs an exact match; for example, (3, 4) is true and (2, 4) is false.
    /// </summary>
    public bool IfBingzhongMatch(int bingzhong, int bingzhongLimit)
    {
        if (bingzhongLimit == 5)
        {
            return true;
        }
        if (4 == bingzhongLimit)
        {
            return 2 != bingzhong;
        }
        return bingzhong == bingzhongLimit;
    }
    //收到
    private void OnAllHeros(SAllHeroes msg)
    {
        // Both maps are rebuilt from scratch, so a hero missing from the message disappears
        // locally.
        m_heros.Clear();
        this.heroId2LianXie.Clear();

        foreach (Hero hero in msg.heroes)
        {
            m_heros.Add(hero.heroId, new HeroInfo(hero));
            if (hero.activeLianXie.Count > 0)
            {
                // Heroes with no active bonds get no entry, which the lookup methods treat as an
                // empty set.
                this.heroId2LianXie.Add(hero.heroId, new HashSet<int>(hero.activeLianXie));
            }
        }
        // Effects are recalculated in a second pass, after every hero and bond set has been
        // stored.
        foreach (HeroInfo hero in m_heros.Values)
        {
            hero.UpdateAllExtraEffects();
        }
    }

    /// <summary>
    /// Dictionary.Add throws if a hero with the same id is already stored.
    /// </summary>
    private void OnAddHero(SAddHero msg)
    {
        //把武将信息记下
        HeroInfo hero = new HeroInfo(msg.hero);
        // Stored and recalculated before addHero fires, so listeners see the finished hero.
        m_heros.Add(hero.Id, hero);
        hero.UpdateAllExtraEffects();

        if (HeroEvent.addHero != null)
        {
            HeroEvent.addHero(hero);
        }
    }

    //负责武将删除
    private void OnRemoveHero(SRemoveHero msg)
    {
        // removeHero fires only when the hero was actually in the map.
        if (m_heros.Remove(msg.heroId))
        {
            if (HeroEvent.removeHero != null)
            {
                HeroEvent.removeHero(msg.heroId);
            }
        }
        // The bond set is dropped whether or not the hero itself was found.
        if (this.heroId2LianXie.ContainsKey(msg.heroId))
        {
            this.heroId2LianXie.Remove(msg.heroId);
        }
    }

    //同步技能
    private void OnHeroSyncSkill(SHeroSyncSkill msg)
    {
        HeroInfo info = m_heros[msg.heroId];
        if (info != null)
        {
            info.SetSkills(msg.skills);
        }
    }

    //设置武将经验值
    private void OnHeroExpChanged(SHeroExpChanged msg)
    {
        HeroInfo info = m_heros[msg.heroId];
        if (info != null)
        {
            info.SetExp(msg.exp, msg.level);
        }
    }

    /// <summary>
    /// For every other hero type in the bond, at least one owned hero of that type must be free:
    /// not in the formation and not locked. A bond listing only this hero's own type returns true,
    /// and heroId must be owned or reading TypeId throws.
    /// </summary>
    public bool HasMaterialHeroForLianXie(long heroId, int lianXieId)
    {
        HeroLianXieCfg heroLianXieCfg = HeroLianXieCfg.Get(lianXieId);
        HashSet<int> heroIds = new HashSet<int>(heroLianXieCfg.heroTypeIds);
        HeroInfo heroInfo = this.GetHero(heroId);
        heroIds.Remove(heroInfo.TypeId);
        foreach (int v in heroIds)
        {
            bool hasHero = false;
            foreach (HeroInfo info in m_heros.Values)
            {
                if (info.TypeId == v && !Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) && !info.Locked)
                {
                    hasHero = true;
                    break;
                }
            }
            if (!hasHero)
            {
                return false;
            }
        }
        return true;
    }

    #region 静态帮助函数
    /// <summary>
    /// Colors 0 to 4 map to frame sprite names and any other value gives an empty string; the two
    /// methods below follow the same mapping with their own sprite sets.
    /// </summary>
    public static string GetCardFrameName(int color)
    {
        switch (color)
        {
            case 4:
                return Consts.SPRITE_FRAME_GOLD;
            case 3:
                return Consts.SPRITE_FRAME_SILVER;
            case 2:
                return Consts.SPRITE_FRAME_COPPER;
            case 1:
                return Consts.SPRITE_FRAME_BLACK;
            case 0:
                return Consts.SPRITE_FRAME_WHITE;
            default:
                return string.Empty;
        }
    }

    public static string GetHeadFrameName(int color)
    {
        switch (color)
        {
            case 4:
                return Consts.SPRITE_GENERAL_FRAME_GOLD;
            case 3:
                return Consts.SPRITE_GENERAL_FRAME_SILVER;
            case 2:
                return Consts.SPRITE_GENERAL_FRAME_COPPER;
            case 1:
                return Consts.SPRITE_GENERAL_FRAME_BLACK;
            case 0:
                return Consts.SPRITE_GENERAL_FRAME_WHITE;
            default:
                return string.Empty;
        }
    }

    public static string GetBattleHeadFrameName(int color)
    {
        switch (color)
        {
            case 4:
                return Consts.SPRITE_BATTLE_HEAD_FRAME_GOLD;
            case 3:
                return Consts.SPRITE_BATTLE_HEAD_FRAME_SILVER;
            case 2:
                return Consts.SPRITE_BATTLE_HEAD_FRAME_COPPER;
            case 1:
                return Consts.SPRITE_BATTLE_HEAD_FRAME_BLACK;
            case 0:
                return Consts.SPRITE_BATTLE_HEAD_FRAME_WHITE;
            default:
                return string.Empty;
        }
    }

    //增加或减少经验值
    public static void CalcHeroLevelExp(int expChange, int quality, int curLevel, int curExp, out int level, out int exp)
    {
        //经验变化为0时，保持当前等级和经验
        if (expChange == 0)
        {
            level = curLevel;
            exp = curExp;
        }
        else
        {
            // exp[quality] of a level is treated as the experience needed to leave that level.
            int expTotal = curExp + expChange;
            HeroExpCfg cfg = HeroExpCfg.Get(curLevel);
            if (expChange < 0)
            {
                // Each pass moves the deficit down one level, refilling the lower level's full
                // bar; for example, level 3 with 10 exp losing 30 gives -20, then level 2 with a
                // 50 bar gives 30. The loop stops at level 1.
                while (expTotal < 0 && curLevel > 1)
                {
                    expChange = expTotal;
                    curLevel--;
                    cfg = HeroExpCfg.Get(curLevel);
                    curExp = cfg.exp[quality];
                    expTotal = curExp + expChange;
                    if (curLevel == 1)
                    {
                        break;
                    }
                }
                // At level 1 any remaining deficit is dropped and experience floors at 0.
                if (expTotal > 0)
                {
                    exp = expTotal;
                }
                else
                {
                    exp = 0;
                }
                level = curLevel;
            }
            else
            {
                // Each pass pays one level's cost and carries the rest; for example, costs of 100
                // and 200, 80 exp plus 250 gives 330, then 230 at level 2, then 30 at level 3. No
                // level cap is applied here.
                int nextExp = cfg.exp[quality];
                while (expTotal >= nextExp)
                {
                    expChange = expTotal - nextExp;
                    curLevel++;
                    cfg = HeroExpCfg.Get(curLevel);
                    nextExp = cfg.exp[quality];
                    expTotal = 0 + expChange;
                }
                exp = expTotal;
                level = curLevel;
            }
        }
    }


    //判断英灵技能是否可以升级
    public bool CanUpgradeSkill(long heroId)
    {
        HeroInfo heroInfo = this.GetHero(heroId);
        // A hero with no skills cannot upgrade; type ids up to EXP_CARD_MAX_ID are experience
        // cards and are rejected next.
        if (heroInfo.Skills.Count ==0)
        {
            return false;
        }
        //经验卡不能升技能
        if (heroInfo.TypeId <= Consts.EXP_CARD_MAX_ID)
        {
            return false;
        }
        
        bool canUp = false;
        // True when any skill has a next level; -1 in nextLevelSkillId marks a skill at its last
        // level.
        foreach (int skillId in heroInfo.Skills)
        {
            SkillCfg curSkillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
            if (curSkillCfg.nextLevelSkillId != -1)
            {
                canUp = true;
                break;
            }
        }

        return canUp;
    }

    //判断是否可以学习技能
    public bool CanLearnSkill(long heroId)
    {
        HeroInfo heroInfo = this.GetHero(heroId);
        // Only non-experience-card types (ids above EXP_CARD_MAX_ID) may learn skills.
        if (heroInfo.TypeId > Consts.EXP_CARD_MAX_ID)
        {
            return true;
        }

        return false;
    }

    //获取英雄提供的经验值
    public static int HeroProvideExp(int heroTypeId, int level)
    {
        // The type's base updateExp plus the level table's provideExp for that type's quality.
        HeroCfg heroCfg = HeroCfg.Get(heroTypeId);
        int exp = heroCfg.updateExp;
        HeroExpCfg heroExpCfg = HeroExpCfg.Get(level);
        return exp + heroExpCfg.provideExp[heroCfg.quality];
    }

    //计算新等级和经验
    public static void CalNewLevel(int heroTypeId, int curMaxLevel, int oldLevel, int oldExp, int addExp, out int newLevel, out int newExp)
    {
        //最后的经验总值
        int totalExp = oldExp + addExp;
        // Unlike CalcHeroLevelExp, this is capped at curMaxLevel and leftover experience at the
        // cap is discarded.
        HeroCfg heroCfg = HeroCfg.Get(heroTypeId);
        int i = oldLevel;
        // For example, level 1 with 50 exp gaining 300 and costs of 100 and 200 with a cap of 3:
        // 350, then 250 at level 2, then 50 at level 3, which hits the cap and gives level 3 with
        // 0 exp.
        for (; i < curMaxLevel; i++)
        {
            HeroExpCfg heroExpCfg = HeroExpCfg.Get(i);
            int num3 = heroExpCfg.exp[heroCfg.quality];
            if (totalExp < num3)
            {
                break;
            }
            totalExp -= num3;
        }
        // Reaching the cap resets experience to 0 even if some was left over.
        if (i >= curMaxLevel)
        {
            //满级了
            newLevel = curMaxLevel;
            newExp = 0;
        }
        else
        {
            newLevel = i;
            newExp = totalExp;
        }
    }

    //判断是否可以进化
    public static bool CanHeroEvolve(long heroId)
    {
        //不够最低进化等级
        HeroInfo mainHero = Singleton<HeroMgr>.Instance.GetHero(heroId);
        // The hero must be owned, since its evolve eligibility is read straight away.
        if (!mainHero.CanEvolve())
        {
            return false;
        }

        List<HeroInfo> heros = Singleton<HeroMgr>.Instance.getAllList();
        int mNowMaterialNum = 0;
        // Counts owned heroes of the same type, other than this one and not in the formation; lock
        // state is not checked in this count.
        foreach (HeroInfo hero_getAllHerosList in heros)
        {
            //主英灵自己不是材料
            if (hero_getAllHerosList.Id == heroId)
            {
                continue;
            }

            //同类型的才能作为材料
            if (hero_getAllHerosList.TypeId != mainHero.TypeId)
            {
                continue;
            }
            //阵容上的英灵不能做材料
            if (Singleton<FormationMgr>.Instance.IsHeroInFormation(hero_getAllHerosList.Id))
            {
                continue;
            }
            mNowMaterialNum++;
        }

        // The per-step count for the current evolve level, which is 0 at or above the maximum.
        int mMaterialNum = Singleton<HeroMgr>.Instance.GetEvolveMaterialHeroNum(mainHero.EvolveLevel);

        return mNowMaterialNum >= mMaterialNum;
    }


    #endregion

    #region 羁绊
    //是否有可激活的羁绊
    public bool HasPositionForLianXie(long heroId)
    {
        // Bond slots grow with evolution: with an opening level of 2, evolve level 3 gives 3-2+1 =
        // 2 slots.
        HeroInfo heroInfo = this.GetHero(heroId);
        HashSet<int> lianXies = this.GetLianXie(heroInfo.TypeId);
        if (lianXies == null || lianXies.Count == 0)
        {
            return false;
        }
        
        // No slot is free when n is not positive or the permanent bonds already fill all n slots.
        int n = heroInfo.EvolveLevel - Consts.OPEN_JIBAN_HERO_EVOLVE_LEVEL + 1;
        HashSet<int> lianXies2 = this.GetForeverLianXie(heroInfo.Id);
        int num2 = (lianXies2 == null) ? 0 : lianXies2.Count;
        if (n <= 0 || num2 >= n)
        {
            return false;
        }
        return true;
    }
    //能否激活羁绊
    public bool CanActiveLianXie(long heroId)
    {
        // Needs a free bond slot before any candidate bond is checked.
        if (!this.HasPositionForLianXie(heroId))
        {
            return false;
        }
        HeroInfo heroInfo = this.GetHero(heroId);
        HashSet<int> lianXies = this.GetLianXie(heroInfo.TypeId);
        // Candidates are the type's bonds minus those already active, both permanent and
        // formation-based.
        HashSet<int> lianXies2 = this.GetLianXie(heroId, null, null);
        if (lianXies2 != null)
        {
            foreach (int v in lianXies2)
            {
                lianXies.Remove(v);
            }
        }
        foreach (int v in lianXies)
        {
            HeroLianXieCfg cfg = HeroLianXieCfg.Get(v);


            // Every other hero type in the bond must be covered by an owned hero that is not this
            // one and not in the formation; lock state is not checked.
            HashSet<int> heroTypeIds = new HashSet<int>(cfg.heroTypeIds);
            heroTypeIds.Remove(heroInfo.TypeId);
            // Each matching hero ticks its type off; true as soon as the set is empty.
            foreach (HeroInfo info in this.getAllList())
            {
                if (info.Id == heroInfo.Id)
                {
                    continue;
                }
                if (Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id))
                {
                    continue;
                }
                if (!heroTypeIds.Contains(info.TypeId))
                {
                    continue;
                }
                heroTypeIds.Remove(info.TypeId);
                if (heroTypeIds.Count == 0)
                {
                    return true;
                }
            }
            // Covers bonds whose only hero type is this hero's own, where the set is empty before
            // the loop.
            if (heroTypeIds.Count == 0)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    //服务器转发进化成功
    private void OnHeroEvolve(SEvolve msg)
    {
        long mainHeroId = msg.targetHeroId;
        HeroInfo mainHero = Singleton<HeroMgr>.Instance.GetHero(mainHeroId);
        // Stores the server's evolve level before OnHeroEvolve fires.
        mainHero.EvolveLevel = msg.evolveLevel;
        if (HeroEvent.OnHeroEvolve != null)
        {
            HeroEvent.OnHeroEvolve(msg.targetHeroId);
        }
    }

    // 英灵进化
    public void Evolve(long mainHeroId, HashSet<long> setMaterialHeroId)
    {
        // Only the target id is sent; setMaterialHeroId is not put into the request. The result is
        // applied by OnHeroEvolve.
        CEvolve cEvolve = new CEvolve();
        cEvolve.targetHeroId = mainHeroId;
        //材料id不需要选中了
        OnlineMgr.Ins.Send(cEvolve, typeof(SEvolve));
    }

    //合成指定类型英灵
    public void ComposeHero(int heroTypeId)
    {
        // Sends the request only; nothing changes locally until the server's SSynthesisHero
        // arrives.
        CSynthesisHero request = new CSynthesisHero();
        request.heroTypeId = heroTypeId;
        OnlineMgr.Ins.Send(request, typeof(SSynthesisHero));
    }

    //服务器转发合成英灵 成功
    private void OnSSynthesisHero(SSynthesisHero msg)
    {
        // Only forwards the composed type id to listeners; the hero map is not changed here.
        if (HeroEvent.OnHeroComposed != null)
        {
            HeroEvent.OnHeroComposed(msg.heroTypeId);
        }
    }

    //根据技能id拿到技能类型字符串
    public string GetSkillTypeStr(int skillId)
    {
        // Passive and active configs get their own labels; any other config, including main-hero
        // skills or a null for an unknown id, falls to the last branch.
        SkillCfg curSkillCfg = GetSkillCfg(skillId);
        string str = string.Empty;
        //被动技能
        if (curSkillCfg is PassiveSkillCfg)
        {
            str = Utils.GetString(25);
        }
        //武将主动技能
        else if (curSkillCfg is ActiveSkillCfg)
        {
            str = Utils.GetString(24);
        }
        //天赋
        else
        {
            str = Utils.GetString(26);
        }

        return str;
    }

    //获取技能标识纹理
    public static string GetSkillLevelAtlas()
    {
        // Fixed atlas name for the skill level sprites.
        return "bingkeico";
    }

    /// <summary>
    /// Quality 3 skills show no level sprite; otherwise the name is built from the level, for
    /// example level 2 gives "skill_level2".
    /// </summary>
    public static string GetSkillLevelSprite(int skillId)
    {
        SkillCfg curSkillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
        if (curSkillCfg.skillQuality == 3)
        {
            return string.Empty;
        }

        return "skill_level" + curSkillCfg.level;
    }

    //获取到该英灵进化所需材料英灵数量
    public int GetEvolveMaterialHeroNum(int evolveLevel)
    {
        // 0 at or above the maximum; a negative level throws from the list index.
        if (evolveLevel >= Consts.HERO_EVOLVE_MAX_LEVEL)
        {
            return 0;
        }

        return mListEvolveMaterialNum[evolveLevel];
    }

    //获取到该英灵进化后会达到的英灵等级
    public int GetEvolveHeroLevel(int evolveLevel)
    {
        // Same bounds as GetEvolveMaterialHeroNum, reading the level thresholds instead.
        if (evolveLevel >= Consts.HERO_EVOLVE_MAX_LEVEL)
        {
            return 0;
        }

        return mListEvolveHeroLevel[evolveLevel];
    }

    //根据英灵等级去换算显示的品阶
    public int GetEvolveLevelByLevel(int heroLevel)
    {
        // Returns the first index whose threshold is above heroLevel; for example, with thresholds
        // 10, 20 and 30, level 15 gives 1.
        for (int i = 0, count = mListEvolveHeroLevel.Count; i < count; i++)
        {
            if (mListEvolveHeroLevel[i] > heroLevel)
            {
                return i;
            }
        }

        // A level at or above every threshold maps to the list count, the highest grade.
        return mListEvolveHeroLevel.Count;
    }

    /// <summary>
    /// Linear scan over all owned heroes, counting those whose TypeId matches.
    /// </summary>
    public int GetHeroNumByTypeId(int heroTypeId)
    {
        int num = 0;
        foreach (HeroInfo hero in m_heros.Values)
        {
            if (hero.TypeId == heroTypeId)
            {
                ++num;
            }
        }

        return num;
    }
}
