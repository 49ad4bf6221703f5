/*
 * Tracks which unlockable game functions the player has been introduced to and rewarded for, using
 * a config table sorted by level plus server messages. Init must run first: it subscribes to the
 * status, open and reward messages and to session close, stores the config ids that the
 * Check*Limit methods use, and builds one status entry per config. Server messages and local calls
 * then set the activated and rewarded flags. CheckFunctionActivate and IsNewFunctionActivate scan
 * those flags to find the next unlocked function to announce. PlayIntro sends a function id to its
 * intro panel, unless the OnOpenMain hook is set, which takes over both the scans and the intro.
 */
using System.Collections;
using System.Collections.Generic;
using introduction.msg;
using UnityEngine;
using cfg;

/// <summary>
/// Static hooks that other code can assign. The manager reads OnOpenMain: when it is set, the scans
/// report true and PlayIntro calls it instead of choosing a panel.
/// </summary>
public class FunctionActivateEvent
{
    public static Utils.VoidDelegate OnOpenForm = null;
    public static Utils.VoidDelegate OnOpenMain = null;
    public static Utils.VoidDelegate OnOpenFormation = null;
    public static Utils.VoidDelegate OnSetForm = null;
    public static Utils.VoidDelegate OnAutoFormation = null;
    public static Utils.VoidDelegate OnOpenArena = null;
    public static Utils.VoidDelegate OnOpenBiwu = null;
    public static Utils.VoidDelegate OnOpenTianti = null;                       // 点击天梯副本
    public static Utils.VoidDelegate OnOpenExchange = null;
    public static Utils.VoidDelegate OnOpenTrial = null;
    public static Utils.VoidDelegate OnOpenZhuanji = null;                       // 点击军团传记
    public static Utils.VoidDelegate OnOpenLuckyDrop = null;
    public static Utils.VoidDelegate OnDrawLuckyDrop = null;
    public static Utils.VoidDelegate OnOpenJuntuanMain = null;
    public static Utils.VoidDelegate OnOpenMine = null;
}

public class FunctionActivateMgr : Singleton<FunctionActivateMgr>
{
    /// <summary>
    /// Config ids filled in by Init for each function type. Each stays 0 when the table has no
    /// entry of its type, and the Check*Limit methods look up whatever id is stored here.
    /// </summary>
    private int mAutoBattleId = 0;
    private int mSkipBattleId = 0;
    /// <summary>
    /// Both hero-count ids come from the same type. After the level sort, the first matching entry
    /// becomes the three-hero id and every later one overwrites the four-hero id. With entries at
    /// levels 10, 20 and 30, the four-hero id is the level-30 one.
    /// </summary>
    private int mThreeHeroId = 0;
    private int mFourHeroId = 0;
    private int mTrialId = 0;
    private int mExchangeId = 0;
    private int mTiantiId = 0;
    private int mBiwuId = 0;
    private int mZhuanjiId = 0;
    private int mFirstFormId = 0;
    private int mMineId = 0;
    private int mJuntuanJoinId = 0;

    /// <summary>
    /// Id of the function whose intro PlayIntro last opened. ActivateFunctionFinished resets it to
    /// 0.
    /// </summary>
    public int CurFunctionActivateId
    {
        get;
        protected set;
    }
    public void Init()
    {
        SFunctionStatus.handler += OnSFunctionStatus;
        SOpenFunction.handler += OnSOpenFunction;
        SRewardFunction.handler += OnSRewardFunction;
        OnlineEvent.OnCloseSession += OnCloseSession;

        List<FunctionActivateCfg> list = FunctionActivateCfg.GetAllList();
        // Sorting by level, then id, both ascending, matters twice. For types without a first-only
        // guard the last match wins, so the stored id belongs to the highest-level entry. The
        // status list also keeps this order, so the scans find the lowest-level locked function
        // first.
        list.Sort(new FunctionActivateCompareByLevel());
        foreach (FunctionActivateCfg cfgFunc in list)
        {
            int funcId = cfgFunc.id;
            if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeAutoBattle)
            {
                mAutoBattleId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeSkipBattle)
            {
                mSkipBattleId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeHeroNumChange && mThreeHeroId == 0)
            {
                mThreeHeroId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeHeroNumChange && mThreeHeroId != 0)
            {
                mFourHeroId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeTrial)
            {
                mTrialId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeTianti)
            {
                mTiantiId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeBiwu)
            {
                mBiwuId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeExchange)
            {
                mExchangeId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeZhuanji)
            {
                mZhuanjiId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeShowForm && mFirstFormId == 0)
            {
                mFirstFormId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeMine)
            {
                mMineId = funcId;
            }
            else if (cfgFunc.type == (int)FunctionActivateType.FunctionActivateTypeJuntuanJoin)
            {
                mJuntuanJoinId = funcId;
            }
            // Every config gets a status entry, including types with no id field. Both flags start
            // false until the server reports otherwise.
            FunctionActivateStatus status = new FunctionActivateStatus();
            status.id = funcId;
            mListFunctionAcivateStatus.Add(status);
        }
    }

    /// <summary>
    /// On session close the flags are cleared but the entries stay, so the list still matches the
    /// config table when the next status message arrives.
    /// </summary>
    private void OnCloseSession()
    {
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            functionActivateStatus.activated = false;
            functionActivateStatus.rewarded = false;
        }
    }

    private readonly List<FunctionActivateStatus> mListFunctionAcivateStatus = new List<FunctionActivateStatus>();
    public int FourHeroId
    {
        get
        {
            return mFourHeroId;
        }
    }

    public int FirstFormId
    {
        get
        {
            return mFirstFormId;
        }
    }

    public int GetCount()
    {
        return mListFunctionAcivateStatus.Count;
    }

    /// <summary>
    /// Linear search over the status list. Returns null for an id that has no config entry.
    /// </summary>
    public FunctionActivateStatus GetFunctionActivateStatus(int id)
    {
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            if (id == functionActivateStatus.id)
            {
                return functionActivateStatus;
            }
        }
        return null;
    }
    

    /// <summary>
    /// Each Check*Limit method passes its stored id to checkLimit, which tests only the player's
    /// level, not the activated flag.
    /// </summary>
    public bool CheckAutoBattleLimit(bool showAlert)
    {
        return checkLimit(mAutoBattleId, showAlert);
    }

    public bool CheckSkipBattleLimit(bool showAlert)
    {
        return checkLimit(mSkipBattleId, showAlert);
    }

    public bool CheckThreeHeroLimit(bool showAlert)
    {
        return checkLimit(mThreeHeroId, showAlert);
    }

    public bool CheckFourHeroLimit(bool showAlert)
    {
        return checkLimit(mFourHeroId, showAlert);
    }

    public bool CheckTrialLimit(bool showAlert)
    {
        return checkLimit(mTrialId, showAlert);
    }

    public bool CheckMineLimit(bool showAlert)
    {
        return checkLimit(mMineId, showAlert);
    }

    public bool CheckJuntuanJoinLimit(bool showAlert)
    {
        return checkLimit(mJuntuanJoinId, showAlert);
    }

    public bool CheckTiantiLimit(bool showAlert)
    {
        return checkLimit(mTiantiId, showAlert);
    }

    public bool CheckBiwuLimit(bool showAlert)
    {
        return checkLimit(mBiwuId, showAlert);
    }

    public bool CheckZhuanjiLimit(bool showAlert)
    {
        return checkLimit(mZhuanjiId, showAlert);
    }

    public bool CheckExchangeLimit(bool showAlert)
    {
        return checkLimit(mExchangeId, showAlert);
    }

    /// <summary>
    /// Passes when the role level meets or exceeds the configured level. For example, level 14
    /// against a requirement of 15 fails and, with showAlert, shows the config hint formatted with
    /// 15. Level 15 passes silently.
    /// </summary>
    private bool checkLimit(int id, bool showAlert)
    {
        FunctionActivateCfg cfg = FunctionActivateCfg.Get(id);
        if (Singleton<RoleMgr>.Instance.Level < cfg.level)
        {
            if (showAlert)
            {
                AlertBox.Show(Utils.GetString(cfg.hint, cfg.level));
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copies server state onto matching entries. Ids missing from the map keep the flags they had,
    /// so a partial map resets nothing.
    /// </summary>
    private void OnSFunctionStatus(SFunctionStatus msg)
    {
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            if (!msg.funcStatusMap.ContainsKey(functionActivateStatus.id))
            {
                continue;
            }
            FunctionStatus functionStatus = msg.funcStatusMap[functionActivateStatus.id];

            functionActivateStatus.activated = functionStatus.finished;
            functionActivateStatus.rewarded = functionStatus.rewarded;
        }
    }

    private void OnSOpenFunction(SOpenFunction msg)
    {
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            if (functionActivateStatus.id == msg.id)
            {
                functionActivateStatus.activated = true;
            }
        }
    }

    /// <summary>
    /// After the entry is marked rewarded, the confirmed reward leads straight into that function's
    /// intro.
    /// </summary>
    private void OnSRewardFunction(SRewardFunction msg)
    {
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            if (functionActivateStatus.id == msg.id)
            {
                functionActivateStatus.rewarded = true;
            }
        }
        PlayIntro(msg.id);
    }

    /// <summary>
    /// Marks the entry activated locally right after sending the open request, without waiting for
    /// SOpenFunction. A scan run immediately afterwards therefore already skips this function. It
    /// also clears CurFunctionActivateId.
    /// </summary>
    public void ActivateFunctionFinished(int id)
    {
        COpenFunction request = new COpenFunction();
        request.id = id;
        OnlineMgr.Ins.Send(request, typeof(SOpenFunction));
        CurFunctionActivateId = 0;
        foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
        {
            if (functionActivateStatus.id == id)
            {
                functionActivateStatus.activated = true;
            }
        }
    }

    /// <summary>
    /// Only sends the request. The rewarded flag and the follow-up intro come from
    /// OnSRewardFunction when the server answers.
    /// </summary>
    public void RewardFunction(int id)
    {
        CRewardFunction request = new CRewardFunction();
        request.id = id;
        OnlineMgr.Ins.Send(request, typeof(SRewardFunction));
    }
    bool enable = true;
    /// <summary>
    /// Picks the first entry in level order that is not activated and whose level the player has
    /// reached. It opens FunctionActivatePanel with that config id and returns true. The rewarded
    /// flag plays no part. With OnOpenMain set, it returns true without opening anything.
    /// </summary>
    public bool CheckFunctionActivate()
    {
        if (enable == true)
        {
            if (FunctionActivateEvent.OnOpenMain != null)
            {
                return true;
            }
            foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
            {
                if (functionActivateStatus.activated)
                {
                    continue;
                }
                FunctionActivateCfg cfg = FunctionActivateCfg.Get(functionActivateStatus.id);
                if (Singleton<RoleMgr>.Instance.Level < cfg.level)
                {
                    continue;
                }
                ViewManager.GetInstance().ShowView<FunctionActivatePanel>(-1, cfg.id);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs the same test as CheckFunctionActivate but opens no panel, so callers can ask whether
    /// an announcement is pending.
    /// </summary>
    public bool IsNewFunctionActivate()
    {
        if (enable == true)
        {
            if (FunctionActivateEvent.OnOpenMain != null)
            {
                return true;
            }
            foreach (FunctionActivateStatus functionActivateStatus in mListFunctionAcivateStatus)
            {
                if (functionActivateStatus.activated)
                {
                    continue;
                }
                FunctionActivateCfg cfg = FunctionActivateCfg.Get(functionActivateStatus.id);
                if (Singleton<RoleMgr>.Instance.Level < cfg.level)
                {
                    continue;
                }
                return true;
            }
        }

        return false;
    }

    public void PlayIntro(int id)
    {
        if (enable == true)
        {
            // When OnOpenMain is assigned, it is called instead and CurFunctionActivateId is left
            // unchanged.
            if (FunctionActivateEvent.OnOpenMain != null)
            {
                FunctionActivateEvent.OnOpenMain();
                return;
            }
            CurFunctionActivateId = id;
            FunctionActivateCfg cfg = FunctionActivateCfg.Get(id);
            switch (cfg.type)
            {
                case (int)FunctionActivateType.FunctionActivateTypeHeroNumChange:
                    ViewManager.GetInstance().ShowView<IntroHeroNumChangePanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeShowForm:
                    ViewManager.GetInstance().ShowView<IntroFormPanel>(-1, id);
                    break;
                // Auto battle and skip battle have no intro panel and are completed on the spot,
                // which also resets CurFunctionActivateId to 0.
                case (int)FunctionActivateType.FunctionActivateTypeAutoBattle:
                case (int)FunctionActivateType.FunctionActivateTypeSkipBattle:
                    ActivateFunctionFinished(id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeTianti:
                case (int)FunctionActivateType.FunctionActivateTypeBiwu:
                    ViewManager.GetInstance().ShowView<IntroArenaPanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeExchange:
                    ViewManager.GetInstance().ShowView<IntroExchangePanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeTrial:
                    ViewManager.GetInstance().ShowView<IntroTrialPanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeZhuanji:
                    ViewManager.GetInstance().ShowView<IntroLegendPanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeLuckyDrop:
                    ViewManager.GetInstance().ShowView<IntroLuckyDropPanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeJuntuanJoin:
                    ViewManager.GetInstance().ShowView<IntroJuntuanJoinPanel>(-1, id);
                    break;
                case (int)FunctionActivateType.FunctionActivateTypeMine:
                    ViewManager.GetInstance().ShowView<IntroMinePanel>(-1, id);
                    break;
                // Any other type opens nothing and leaves CurFunctionActivateId set to this id.
                default:
                    break;
            }
        }
    }
}

/// <summary>
/// Per-function flags. activated mirrors the server's finished state or a local
/// ActivateFunctionFinished call; rewarded mirrors the server's reward state.
/// </summary>
public sealed class FunctionActivateStatus
{
    public int id;
    public bool activated = false;
    public bool rewarded = false;
}

/// <summary>
/// Orders configs by level, then by id, both ascending. Levels 5 and 10 give a negative result, so
/// 5 sorts first. With equal levels, ids 3 and 7 put 3 first.
/// </summary>
public sealed class FunctionActivateCompareByLevel : IComparer<FunctionActivateCfg>
{
    public int Compare(FunctionActivateCfg x, FunctionActivateCfg y)
    {
        if (x.level != y.level)
        {
            return x.level - y.level;
        }
        
        return x.id - y.id;
    }
}
