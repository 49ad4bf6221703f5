/*
 * Keeps the client's view of the player's chapters and stages, and sends chapter requests to the
 * server. Init registers the network handlers and builds a sorted stage-id index per chapter from
 * StageCfg. The server's chapter info then fills mDicChapter and the per-type lists. Later
 * handlers update those as stages are rated, swept, reset, opened or closed, and fire ChapterEvent
 * callbacks. Requests such as StartStageBattle first store a ChapterBattleContext on BattleMgr, so
 * that OnSRate and OnSOpenChapter can later flag whether a new stage or chapter was unlocked.
 * Chapter objects read the stage index through the singleton, so Init must run before any chapter
 * is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using chapter.msg;
using cfg;
using battle.msg;

public class ChapterMgr : Singleton<ChapterMgr> {

    private readonly Dictionary<int, Chapter> mDicChapter = new Dictionary<int, Chapter>(); // <chapterId, Chapter>

    /// <summary>
    /// Each list holds the same Chapter objects as mDicChapter. sortChapters keeps each list in
    /// ChapterCompare order.
    /// </summary>
    private readonly Dictionary<int, List<Chapter>> mDicChapterList = new Dictionary<int,List<Chapter>>(); // <chapterType, List<Chapter>>

    /// <summary>
    /// Built only from config in Init, with each list sorted ascending. The curStageId advance in
    /// OnSRate, the first-stage pick in OnSOpenChapter and the id comparison in IsStageValid all
    /// rely on that order.
    /// </summary>
    private readonly Dictionary<int, List<int>> mDicStageIdList = new Dictionary<int, List<int>>();  // <chapterId, List<stageId>>

    /// <summary>
    /// Bought fight-chance counts for type 2 and type 3 chapters, in that order. Server replies set
    /// them, CanBuyChapter compares them with the VIP buy limits, and both go back to zero when the
    /// session closes.
    /// </summary>
    private int mChapterFightChanceBoughtNumJingYan = 0;
    private int mChapterFightChanceBoughtNumJinQian = 0;

    public ChapterMgr() {
    }

    /// <summary>
    /// Set by OnSChapterInfo and OnSOpenChapter to the last open chapter handled whose type passes
    /// IsZhuanji.
    /// </summary>
    public int CurLegendChapterId {
        get;
        protected set;
    }

    public int ExpChapterId {
        get;
        protected set;
    }

    public int MoneyChapterId {
        get;
        protected set;
    }

    public int CurrentStageId {
        get;
        set;
    }

    public int ChapterFightChanceBoughtNumJingYan
    {
        get
        {
            return mChapterFightChanceBoughtNumJingYan;
        }
    }

    public int ChapterFightChanceBoughtNumJinQian
    {
        get
        {
            return mChapterFightChanceBoughtNumJinQian;
        }
    }


    /// <summary>
    /// Must run before any chapter data arrives, because Chapter.Init reads the stage index built
    /// here.
    /// </summary>
    public void Init() {
        // 注册网络消息回调
        SChapterInfo.handler += OnSChapterInfo;
        SGetChapterBonus.handler += OnSGetChapterBonus;
        SSweep.handler += OnSSweep;
        SOpenChapter.handler += OnSOpenChapter;
        SCloseChapter.handler += OnSCloseChapter;
        SClearStageKill.handler += OnSClearStageKill;
        SRate.handler += OnSRate;
        OnlineEvent.OnCloseSession += OnCloseSession;
        SResetStage.handler += OnSResetStage;
        SChapterFightChanceBoughtInfo.handler += OnSChapterFightChanceBoughtInfo;
        SBuyChapterFightChance.handler += OnSBuyChapterFightChance;

        mChapterFightChanceBoughtNumJingYan = 0;
        mChapterFightChanceBoughtNumJinQian = 0;


        // A chapter with no configured stage gets no entry, so GetStageIdsInChapter throws
        // KeyNotFoundException for it.
        foreach (KeyValuePair<int, StageCfg> pair in StageCfg.GetAll()) {
            int stageId = pair.Key;
            StageCfg stageCfg = pair.Value;
            if (!mDicStageIdList.ContainsKey(stageCfg.chapterId)) {
                mDicStageIdList[stageCfg.chapterId] = new List<int>();
            }
            mDicStageIdList[stageCfg.chapterId].Add(stageId);
        }

        // 每个章节的stageId排序
        foreach (List<int> stageIds in mDicStageIdList.Values) {
            stageIds.Sort();
        }
    }

    /// <summary>
    /// Re-sorts every type list with ChapterCompare after a full refresh, an open or a close, which
    /// keeps open chapters first.
    /// </summary>
    private void sortChapters() {
        foreach (List<Chapter> chapters in mDicChapterList.Values) {
            chapters.Sort(new Chapter.ChapterCompare());
        }
    }

    /// <summary>
    /// Drops all server-derived chapter data on disconnect. The stage index comes from config and
    /// stays.
    /// </summary>
    private void OnCloseSession() {
        mChapterFightChanceBoughtNumJingYan = 0;
        mChapterFightChanceBoughtNumJinQian = 0;
        mDicChapter.Clear();
        mDicChapterList.Clear();
    }

    /// <summary>
    /// Returns the shared index list itself, so callers must not change it. An id missing from the
    /// index throws.
    /// </summary>
    public List<int> GetStageIdsInChapter(int chapterId) {

        return mDicStageIdList[chapterId];
    }

    /// <summary>
    /// Returns null, not an empty list, when no chapter of that type has arrived.
    /// </summary>
    public List<Chapter> GetChaptersByType(int type) {
        List<Chapter> chapters;
        if (mDicChapterList.TryGetValue(type, out chapters)) {
            return chapters;
        }
        return null;
    }

    public Chapter GetChapter(int chapterId) {
        if (mDicChapter.ContainsKey(chapterId)) {
            return mDicChapter[chapterId];
        } else {
            return null;
        }
    }

    // 副本战斗
    public void StartStageBattle(int stageId, long friendRoleId) {
        // The chapter context is set before sending, so OnSRate and OnSOpenChapter, which run on
        // the server's reply, find a ChapterBattleContext in userData to flag.
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.Chapter;

        ChapterBattleContext ctx = new ChapterBattleContext();
        ctx.stageId = stageId;
        Singleton<BattleMgr>.Instance.Context.userData = ctx;

        // BattleId comes from the stage's monster config, not from the reply.
        Singleton<BattleMgr>.Instance.BattleId = StageCfg.Get(stageId).monsterId;

        CStartStageBattle msg = new CStartStageBattle();
        msg.stageId = stageId;
        msg.friendRoleId = friendRoleId;
        OnlineMgr.Ins.Send(msg, typeof(SBattleStart));

        // Records Food as it stands when the battle is requested.
        Singleton<RoleMgr>.Instance.OldFood = Singleton<RoleMgr>.Instance.Food;
    }

    // 副本扫荡
    public void SweepStage(int stageId) {
        // Sets up the same battle context as StartStageBattle. The SSweep reply is handled by
        // OnSSweep, which counts the kill.
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.Chapter;

        ChapterBattleContext ctx = new ChapterBattleContext();
        ctx.stageId = stageId;
        Singleton<BattleMgr>.Instance.Context.userData = ctx;

        Singleton<BattleMgr>.Instance.BattleId = StageCfg.Get(stageId).monsterId;

        CSweep msg = new CSweep();
        msg.stageId = stageId;
        OnlineMgr.Ins.Send(msg, typeof(SSweep));
    }

    /// <summary>
    /// idx is sent as the bonus level. OnSGetChapterBonus adds the echoed level to the chapter's
    /// rewarded set, which CanGetReward checks by reward index.
    /// </summary>
    public void GetRateReward(int chapterId, int idx) {
        CGetChapterBonus msg = new CGetChapterBonus();
        msg.chapterId = chapterId;
        msg.level = idx;
        OnlineMgr.Ins.Send(msg, typeof(SGetChapterBonus));
    }

    /// <summary>
    /// A chapter can be fought when it is known and open. If it depends on another chapter, that
    /// chapter must also be known, open and fully cleared, which curStageId -1 marks.
    /// </summary>
    public bool IsChapterCanFight(int chapterId) {
        Chapter chapter = GetChapter(chapterId);
        if (chapter == null) {
            return false;
        }
        if (!chapter.open) {
            return false;
        }

        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapter.id);
        if (chapterCfg.dependChapterId > 0) {
            Chapter dependChapter = Singleton<ChapterMgr>.Instance.GetChapter(chapterCfg.dependChapterId);
            if (dependChapter == null) {
                return false;
            }
            if (!dependChapter.open) {
                return false;
            }
            if (dependChapter.curStageId != -1) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a fresh Chapter for each entry and files it by id and by config type. Every type list
    /// is sorted once after the loop.
    /// </summary>
    private void OnSChapterInfo(SChapterInfo msg) {

        foreach (KeyValuePair<int, ChapterInfo> pair in msg.info) {
            int chapterId = pair.Key;
            ChapterInfo chapterInfo = pair.Value;

            Chapter chapter = new Chapter();
            chapter.Init(chapterId, chapterInfo);
            mDicChapter[chapterId] = chapter;

            cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);
            // Closed legend-type chapters fall through to the type 3 and type 2 checks, which they
            // never match. So only open ones move CurLegendChapterId.
            if (IsZhuanji(chapterCfg.type) && chapterInfo.open) {
                CurLegendChapterId = chapterId;
            } else if(chapterCfg.type == 3) {
                MoneyChapterId = chapterId;
            } else if (chapterCfg.type == 2) {
                ExpChapterId = chapterId;
            }

            if (!mDicChapterList.ContainsKey(chapterCfg.type)) {
                mDicChapterList[chapterCfg.type] = new List<Chapter>();
            }
            mDicChapterList[chapterCfg.type].Add(chapter);
        }

        sortChapters();
    }

    /// <summary>
    /// Throws if the chapter is unknown. The level is recorded as claimed before listeners are
    /// told.
    /// </summary>
    private void OnSGetChapterBonus(SGetChapterBonus msg) {
        Chapter chapter = mDicChapter[msg.chapterId];
        chapter.rewarded.Add(msg.level);

        if (ChapterEvent.OnGetChapterRateReward != null) {
            ChapterEvent.OnGetChapterRateReward(chapter.id, msg.level);
        }
    }

    /// <summary>
    /// A sweep counts as one kill of the stage. It also counts as a chapter kill when the chapter
    /// config has fightCount above 0. It never changes rate or curStageId.
    /// </summary>
    private void OnSSweep(SSweep msg) {

        StageCfg stageCfg = StageCfg.Get(msg.stageId);
        int chapterId = stageCfg.chapterId;
        Chapter chapter = mDicChapter[chapterId];

        Stage currStage = chapter.GetStage(msg.stageId);
        currStage.kill++;

        if (ChapterEvent.OnStageFightCountChanged != null)
        {
            ChapterEvent.OnStageFightCountChanged(msg.stageId);
        }

        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(stageCfg.chapterId);
        if (chapterCfg.fightCount > 0) {
            chapter.kill++;
            if (ChapterEvent.OnChapterFightCountChanged != null)
            {
                ChapterEvent.OnChapterFightCountChanged(chapterId);
            }
        }
        if (ChapterEvent.OnSSweep != null)
        {
            ChapterEvent.OnSSweep(msg);
        }
    }

    /// <summary>
    /// Each key opens a chapter. An unknown chapter is created and filed under its type. Every
    /// chapter, known or new, is then re-initialised from a built ChapterInfo, which discards any
    /// stage records it held.
    /// </summary>
    private void OnSOpenChapter(SOpenChapter msg) {
        foreach (int chapterId in msg.chapterId2LeftTime.Keys) {
            cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);

            bool newChapter = false;
            if (!mDicChapter.ContainsKey(chapterId)) {
                mDicChapter[chapterId] = new Chapter();
                // The first chapter of a new type creates its type list.
                if (!mDicChapterList.ContainsKey(chapterCfg.type)) {
                    mDicChapterList[chapterCfg.type] = new List<Chapter>();
                }
                mDicChapterList[chapterCfg.type].Add(mDicChapter[chapterId]);

                newChapter = true;
            }

            Chapter chapter = mDicChapter[chapterId];
            ChapterInfo chapterInfo = new ChapterInfo();
            chapterInfo.bonusRewarded = new HashSet<int>();
            // Index 0 is the lowest stage id, since Init sorted the list. The empty stages map
            // makes Chapter.Init create every stage with zero kills and zero rate, so the chapter
            // rate is 0.
            chapterInfo.stage = mDicStageIdList[chapterId][0];
            chapterInfo.stages = new Dictionary<int, StageInfo>();
            chapterInfo.open = true;
            chapterInfo.timeLeft = msg.chapterId2LeftTime[chapterId];
            chapterInfo.killTime = 0;
            chapter.Init(chapterId, chapterInfo);
       

            if (IsZhuanji(chapterCfg.type) && chapterInfo.open) {
                CurLegendChapterId = chapterId;
            }

            if (newChapter) {
                mDicChapterList[chapterCfg.type].Sort(new Chapter.ChapterCompare());
            }

            // Only a newly created chapter of type 0 or 1 marks the current chapter battle as
            // having unlocked a chapter rather than a stage.
            if (newChapter) {
                if (chapterCfg.type == 0 ||
                     chapterCfg.type == 1) {
				if (Singleton<BattleMgr>.Instance.Context.Type == BattleContext.BattleType.Chapter) {
                        ChapterBattleContext ctx = (ChapterBattleContext)Singleton<BattleMgr>.Instance.Context.userData;
                        ctx.openedNewStage = false;
                        ctx.openedNewChapter = true;
                    }
                }
            }

            if (ChapterEvent.OnChapterOpen != null) ChapterEvent.OnChapterOpen(chapterId);
        }

        // Re-sorts all lists, since a known chapter may have moved from closed to open.
        sortChapters();
    }

    /// <summary>
    /// Chapters not held locally are skipped. The deadline uses the same local clock as
    /// Chapter.Init: for example, 600 seconds left at 42.9 s since startup gives 642.
    /// </summary>
    private void OnSCloseChapter(SCloseChapter msg) {
        foreach (int chapterId in msg.chapterId2LeftTime.Keys) {
            if (!mDicChapter.ContainsKey(chapterId)) {
                continue;
            }

            Chapter chapter = mDicChapter[chapterId];
            chapter.open = false;
            chapter.timeLeft = msg.chapterId2LeftTime[chapterId] + (int)Time.realtimeSinceStartup;

            if (ChapterEvent.OnChapterClose != null) ChapterEvent.OnChapterClose(chapterId);
        }

        sortChapters();
    }

    /// <summary>
    /// Zeroes only the kill count of each listed stage; rate and reset count stay.
    /// </summary>
    private void OnSClearStageKill(SClearStageKill msg) {
        foreach (int stageId in msg.stageIdSet) {
            StageCfg stageCfg = StageCfg.Get(stageId);
            int chapterId = stageCfg.chapterId;

            Chapter chapter = mDicChapter[chapterId];
            Stage currStage = chapter.GetStage(stageId);
            currStage.kill = 0;

            if (ChapterEvent.OnClearStageKill != null) ChapterEvent.OnClearStageKill(stageId);
        }
    }

    /// <summary>
    /// Handles a finished stage battle. It counts the kill as OnSSweep does, keeps the best rate,
    /// and advances the chapter's progress when the rated stage is the current one.
    /// </summary>
    private void OnSRate(SRate msg) {
        StageCfg stageCfg = StageCfg.Get(msg.stageId);
        int chapterId = stageCfg.chapterId;

        Chapter chapter = mDicChapter[chapterId];

        Stage currStage = chapter.GetStage(msg.stageId);
        currStage.kill++;

        if (ChapterEvent.OnStageFightCountChanged != null) {
            ChapterEvent.OnStageFightCountChanged(msg.stageId);
        }

        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(stageCfg.chapterId);
        if (chapterCfg.fightCount > 0) {
            chapter.kill++;
            if (ChapterEvent.OnChapterFightCountChanged != null) {
                ChapterEvent.OnChapterFightCountChanged(chapterId);
            }
        }

        // Rate only rises. CalcRate then re-sums all stages: for example, stage rates 3, 2 and 0,
        // with the last now rated 2, give 7.
        if (currStage.rate < msg.rate) {
            currStage.rate = msg.rate;

            chapter.CalcRate();
        }

        // Progress moves to the next id in the sorted list. For example, with stages [101, 102,
        // 103], clearing current stage 102 moves to 103, and clearing 103 sets -1, which means
        // fully cleared. Only a move to a next stage sets openedNewStage.
        if (chapter.curStageId == msg.stageId) {
            List<int> stageIds = GetStageIdsInChapter(chapterId);
            for (int i = 0; i < stageIds.Count; i++) {
                if (stageIds[i] == msg.stageId) {
                    if (i + 1 < stageIds.Count) {
                        chapter.curStageId = stageIds[i + 1];
                        if (Singleton<BattleMgr>.Instance.Context.Type == BattleContext.BattleType.Chapter) {
                            ChapterBattleContext ctx = (ChapterBattleContext)Singleton<BattleMgr>.Instance.Context.userData;
                            ctx.openedNewStage = true;
                            ctx.openedNewChapter = false;
                        }
                    }  else {
                        chapter.curStageId = -1;
                    }
                    break;
                }
            }
        } else if (Singleton<BattleMgr>.Instance.Context.Type == BattleContext.BattleType.Chapter) {
            // Replaying an earlier stage unlocks nothing, so both flags are cleared.
            ChapterBattleContext ctx = (ChapterBattleContext)Singleton<BattleMgr>.Instance.Context.userData;
            ctx.openedNewStage = false;
            ctx.openedNewChapter = false;
        }
    }

    /// <summary>
    /// A reward can be claimed when the chapter's total rate reaches its starCount and its index is
    /// not in rewarded. For example, rate 7 with starCounts 3, 6 and 9 and rewarded {0} finds index
    /// 1 and returns true.
    /// </summary>
    public bool CanGetReward(int chapterId) {
        bool canGetReward = false;
        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);
        Chapter chapter = GetChapter(chapterId);
        int rate = chapter.rate;
        for (int i = 0; i < chapterCfg.rewards.Count; ++i) {
            ChapterReward reward = chapterCfg.rewards[i];
            if (rate >= reward.starCount && !chapter.rewarded.Contains(i)) {
                canGetReward = true;
            }
        }

        return canGetReward;
    }

    /// <summary>
    /// Collects the bingZhong value of every NPC in the stage's monster list and its backups; the
    /// set drops repeats.
    /// </summary>
    public HashSet<int> StageBingzhong(int stageId) {
        HashSet<int> ret = new HashSet<int>();

        StageCfg cfg = StageCfg.Get(stageId);
        MonsterCfg monster = MonsterCfg.Get(cfg.monsterId);

        foreach (ArmyInfo armyInfo in monster.monsterList) {
            NpcCfg npc = NpcCfg.Get(armyInfo.armyId);
            BingZhongCfg bingzhongCfg = BingZhongCfg.Get(npc.bingZhongCfgId);
            ret.Add(bingzhongCfg.bingZhong);
        }

        foreach (int npcId in monster.backups) {
            NpcCfg npc = NpcCfg.Get(npcId);
            BingZhongCfg bingzhongCfg = BingZhongCfg.Get(npc.bingZhongCfgId);
            ret.Add(bingzhongCfg.bingZhong);
        }

        return ret;
    }

    /// <summary>
    /// True for type 2 and type 3 chapters and for every type IsZhuanji accepts.
    /// </summary>
    public bool IsTrialChapter(int chapterId) {
        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);
        return chapterCfg.type == 3 || chapterCfg.type == 2 || IsZhuanji(chapterCfg.type);
    }

    /// <summary>
    /// The checks run in order: known, open, then the level gate. A fully cleared chapter
    /// (curStageId -1) allows any stage before the dependency is checked. Otherwise the dependency
    /// must be fully cleared, and the stage id must not exceed the current one: with current stage
    /// 102, stages 101 and 102 pass but 103 fails.
    /// </summary>
    public bool IsStageValid(int stageId) {
        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = GetChapter(stageCfg.chapterId);
        if (chapter == null) {
            return false;
        }

        if (!chapter.open) {
            return false;
        }

        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapter.id);
        if (chapterCfg.openLevel > Singleton<RoleMgr>.Instance.Level) {
            return false;
        }

        if (chapter.curStageId == -1) {
            return true;
        }

        if (chapterCfg.dependChapterId > 0) {
            Chapter dependChapter = GetChapter(chapterCfg.dependChapterId);
            if(dependChapter == null || dependChapter.curStageId != -1) {
                return false;
            }
        }

        return stageId <= chapter.curStageId;
    }

    /// <summary>
    /// The reset allowance comes from ShopMgr for type 1 and IsZhuanji types, and is 0 for any
    /// other type, which gives false. For example, an allowance of 3 with 2 resets used leaves 1
    /// and returns true.
    /// </summary>
    public bool CanStageReset(int stageId) {
        StageCfg stageCfg = StageCfg.Get(stageId);
        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(stageCfg.chapterId);
        Chapter chapter = GetChapter(chapterCfg.id);
        Stage stage = chapter.GetStage(stageId);
        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        int totalResetNum = 0;
        if (chapterCfg.type == 1) {
            totalResetNum = Singleton<ShopMgr>.Instance.GetVipBuyTime(4);
        } else if (IsZhuanji(chapterCfg.type)) {
            totalResetNum = Singleton<ShopMgr>.Instance.GetVipBuyTime(5);
        }

        return (totalResetNum - stage.resetedNum) > 0;
    }

    /// <summary>
    /// Compares the buy limit with the counter for the chapter's type. For example, a limit of 3
    /// with 3 bought leaves 0 and returns false. Types other than 2 and 3 always return false.
    /// </summary>
    public bool CanBuyChapter(int chapterId) {
        cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);
        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        if (chapterCfg.type == 2) {
            return Singleton<ShopMgr>.Instance.GetVipBuyTime(9) - mChapterFightChanceBoughtNumJingYan > 0;
        }

        if (chapterCfg.type == 3) {
            return Singleton<ShopMgr>.Instance.GetVipBuyTime(10) - mChapterFightChanceBoughtNumJinQian > 0;
        }

        return false;
    }

    /// <summary>
    /// Takes the server's reset count as given rather than adding one, and zeroes the stage's
    /// kills.
    /// </summary>
    private void OnSResetStage(SResetStage msg) {

        StageCfg stageCfg = StageCfg.Get(msg.stageId);
        Chapter chapter = GetChapter(stageCfg.chapterId);

        Stage stage = chapter.GetStage(msg.stageId);
        stage.resetedNum = msg.resetedNum;
        stage.kill = 0;

        if (ChapterEvent.OnResetStage != null) {
            ChapterEvent.OnResetStage(msg.stageId);
        }
    }

    /// <summary>
    /// 判断副本类型是否为专辑副本
    /// </summary>
    /// <returns>是否专辑副本</returns>
    /// <param name="chapterType">副本类型</param>
    public bool IsZhuanji(int chapterType) {
        return chapterType == 4 || chapterType == 5 || chapterType == 6 ||
            chapterType == 7;
    }

    /// <summary>
    /// Sends nothing when CanStageReset refuses; the reply updates the stage through OnSResetStage.
    /// </summary>
    public void ResetStage(int stageId) {

        bool canStageReset = CanStageReset(stageId);
        if (!canStageReset) {
            return;
        }

        CResetStage msg = new CResetStage();
        msg.stageId = stageId;
        OnlineMgr.Ins.Send(msg, typeof(SResetStage));
    }

    /// <summary>
    /// A stage counts as cleared once its rate is above 0. Unknown chapters or stages give false.
    /// </summary>
    public bool IsStageClear(int stageId) {

        StageCfg stageCfg = cfg.StageCfg.Get(stageId);
        Chapter chapter = GetChapter(stageCfg.chapterId);
        if (chapter == null) {
            return false;
        }

        Stage stage = chapter.GetStage(stageId);
        if (stage == null) {
            return false;
        }

        return stage.rate > 0;
    }


    /// <summary>
    /// Walks the type list from its end. Open chapters sort first by ascending id, so this finds
    /// the highest-id open chapter that can be fought. It returns -1 when the type is absent, empty
    /// or has no such chapter.
    /// </summary>
    public int GetLastCanFightChapter(int chapterType) {
        List<Chapter> chaptersInList = Singleton<ChapterMgr>.Instance.GetChaptersByType(chapterType);
        if (chaptersInList == null) {
            return -1;
        }
        if (chaptersInList.Count == 0) {
            return -1;
        }
        for (int j = chaptersInList.Count - 1; j >= 0; --j) {
            int theChapterId = chaptersInList[j].id;
            if (Singleton<ChapterMgr>.Instance.IsChapterCanFight(theChapterId)) {
                return theChapterId;
            }
        }
        return -1;
    }

    /// <summary>
    /// The reply is handled by OnSBuyChapterFightChance.
    /// </summary>
    public void BuyChapterFightChance(int chapterId)
    {
        CBuyChapterFightChance msg = new CBuyChapterFightChance();
        msg.chapterId = chapterId;
        OnlineMgr.Ins.Send(msg, typeof(SBuyChapterFightChance));
    }

    /// <summary>
    /// Overwrites both counters with the server's totals.
    /// </summary>
    private void OnSChapterFightChanceBoughtInfo(SChapterFightChanceBoughtInfo msg) {
        mChapterFightChanceBoughtNumJingYan = msg.jingyanBoughtNum;
        mChapterFightChanceBoughtNumJinQian = msg.jinqianBoughtNum;
    }
    /// <summary>
    /// Stores the server's new bought count on the counter for the chapter's type. Listeners are
    /// notified for every type.
    /// </summary>
    private void OnSBuyChapterFightChance(SBuyChapterFightChance msg) {
        //额外挑战次数
        Chapter theChapter = GetChapter(msg.chapterId);
        cfg.ChapterCfg theChapterCfg = cfg.ChapterCfg.Get(msg.chapterId);
        if (theChapterCfg.type == 2) {
            mChapterFightChanceBoughtNumJingYan = msg.boughtNum;
        }
        else if (theChapterCfg.type == 3) {
            mChapterFightChanceBoughtNumJinQian = msg.boughtNum;
        }
        if (ChapterEvent.OnChapterFightCountChanged != null) {
            ChapterEvent.OnChapterFightCountChanged(msg.chapterId);
        }
    }
}

/// <summary>
/// Holds one chapter's progress: stage records, summed rate, claimed bonus levels, open state, a
/// local-clock deadline and a chapter kill count. Init rebuilds all of it.
/// </summary>
public class Chapter {

    /// <summary>
    /// Orders open chapters before closed ones, then by ascending id. For example, open 5, closed 2
    /// and open 3 sort as 3, 5, 2.
    /// </summary>
    public class ChapterCompare : IComparer<Chapter> {
        public int Compare(Chapter x, Chapter y) {
            if (x.open && !y.open) {
                return -1;
            } else if (!x.open && y.open) {
                return 1;
            } else {
                return x.id - y.id;
            }
        }
    }

    public int id;

    /// <summary>
    /// Id of the next stage to play; -1 means every stage is cleared.
    /// </summary>
    public int curStageId;

    /// <summary>
    /// Bonus levels already claimed, as echoed by the server.
    /// </summary>
    public HashSet<int> rewarded;

    /// <summary>
    /// Sum of all stage rates.
    /// </summary>
    public int rate;

    public bool open;

    /// <summary>
    /// A deadline in seconds on Time.realtimeSinceStartup, not a remaining duration.
    /// </summary>
    public int timeLeft;

    /// <summary>
    /// Counted only for chapters whose config fightCount is above 0.
    /// </summary>
    public int kill;

    public readonly Dictionary<int, Stage> stages = new Dictionary<int, Stage>();

    public Chapter() {}

    /// <summary>
    /// Replaces all of the chapter's state from the server info. It reads the stage index through
    /// the ChapterMgr singleton, so ChapterMgr.Init must have run.
    /// </summary>
    public void Init(int chapterId, ChapterInfo chapterInfo) {
        this.id = chapterId;
        this.curStageId = chapterInfo.stage;
        rate = 0;
        stages.Clear();
        this.open = chapterInfo.open;
        kill = chapterInfo.killTime;
        // For example, 120 seconds left received at 30.7 s since startup gives 150.
        timeLeft = chapterInfo.timeLeft + (int)Time.realtimeSinceStartup;
        
        foreach (KeyValuePair<int, StageInfo> pair in chapterInfo.stages) {
            int stageId = pair.Key;
            StageInfo info = pair.Value;

            Stage stage = new Stage();
            stage.Init(stageId, info);
            stages[stageId] = stage;
            // rate is summed from server-sent stages only; stages filled in below add 0.
            rate += stage.rate;
        }

        //由于shuaxin的原因,数据库中可能并不是该章节所有的stage,因此可能不全.在这里这种缺失全是通过获取0杀,0评分来补齐.
        List<int> stageIdList = Singleton<ChapterMgr>.Instance.GetStageIdsInChapter(this.id);
        foreach (int stageId in stageIdList)
        {
            if (stages.ContainsKey(stageId))
            {
                continue;
            }
            else
            {
                Stage tempStage = new Stage();
                StageInfo tempInfo = new StageInfo();
                tempInfo.rate = 0;
                tempInfo.kill = 0;
                tempStage.Init(stageId, tempInfo);
                stages[stageId] = tempStage;
            }
        }

        // Copying keeps later Add calls from OnSGetChapterBonus out of the received message's set.
        rewarded = new HashSet<int>(chapterInfo.bonusRewarded);
    }

    public Stage GetStage(int stageId) {
        if (stages.ContainsKey(stageId)) {
            return stages[stageId];
        } else {
            return null;
        }
    }

    public void CalcRate() {
        rate = 0;
        foreach (Stage stage in stages.Values) {
            rate += stage.rate;
        }
    }
}

/// <summary>
/// Holds one stage's progress: rate, kills and reset count from the server, plus cost and
/// fightCount from StageCfg.
/// </summary>
public class Stage {

    public int id;

    public int rate;

    public int kill;

    public int cost;

    public int fightCount;

    public int resetedNum;

    public Stage() {}

    /// <summary>
    /// cost and fightCount come from config, not from the server info.
    /// </summary>
    public void Init(int stageId, StageInfo stageInfo) {
        id = stageId;
        rate = stageInfo.rate;
        kill = stageInfo.kill;
        resetedNum = stageInfo.resetedNum;

        StageCfg stageCfg = StageCfg.Get(id);
        cost = stageCfg.cost;
        fightCount = stageCfg.fightCount;
    }
}

/// <summary>
/// StartStageBattle and SweepStage create this context; OnSRate and OnSOpenChapter set its two
/// flags when replies arrive.
/// </summary>
public class ChapterBattleContext {

    public int stageId;

    public bool openedNewStage;
    public bool openedNewChapter;
}
