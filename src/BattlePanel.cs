/*
 * Runs the battle screen's UI: it preloads the scene and every model and skill-effect bundle the
 * battle needs, then, once shown, builds a head banner for each army and a skill grid for each
 * blue hero, and plays an intro before starting the battle and its countdown. BattleEvent handlers
 * subscribed in onShow feed it hit results, HP changes, statuses, cooldowns, backups and retreats,
 * while Update refreshes the timer, banner depths, queued status prompts and cooldown fills at
 * most once per TICK_DURATION. Skill casts, backup arrivals and scripted demo scenarios run as
 * coroutines that poll shared busy flags before taking over the screen, and they freeze the battle
 * through pause or bigPause while they play. onHide undoes all of this: it unsubscribes the
 * handlers, destroys the created objects and stops the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class BattlePanel : View {
    public BattlePanel() {
    }
    /// <summary>
    /// Seconds between UI ticks in Update; it is also the length of each wait step in the skill and
    /// backup card animations, so changing it speeds up or slows down those animations as well.
    /// </summary>
    private const float TICK_DURATION = 0.1f;
    /// <summary>
    /// Text id of digit 0's sprite name; updateTime uses TXT_TIME_SPRITE_0 + d for digit d, so the
    /// ids for digits 0 to 9 must be consecutive from here.
    /// </summary>
    private const int TXT_TIME_SPRITE_0 = 902;
    /// <summary>
    /// Multiplier applied to each banner's rank in sortBanners when it sets UIPanel depths.
    /// </summary>
    private const int DEPTH_INTERVAL = 1;
    /// <summary>
    /// Horizontal world offset added to an army's position when the camera focuses on it for a card
    /// animation: negative for the blue side, positive for the red side.
    /// </summary>
    private const float FOCUS_OFFSET = 8f;
    /// <summary>
    /// Seconds the card animations wait after the camera starts focusing, and again after focus is
    /// released in backupShowUp.
    /// </summary>
    private const float FOCUS_WAIT_TIME = 0.8f;
    /// <summary>
    /// Margins, in the banners' local units, that adjustHeadPosition keeps between a head banner
    /// and the top, bottom and sides of the screen.
    /// </summary>
    private const float HEAD_TOP_EDGE = 70f;
    private const float HEAD_BOTTOM_EDGE = 60f;
    private const float HEAD_LEFT_RIGHT_EDGE = 40f;
    private const float BUFF_SOUND_DURATION = 0.2f;
    private const int TXT_CANNOT_PERFORM_SKILL_WHEN_AUTO = 970;
    /// <summary>
    /// Text ids whose strings are compared with hero names in demo battles to decide which scripted
    /// scenario or guide step to run.
    /// </summary>
    private const int TXT_GUANYU_NAME = 972;
    private const int TXT_ZHANGJIAO_NAME = 973;
    private const int TXT_NANHUA_NAME = 974;
    private const int TXT_ZHANGFEI_NAME = 975;
    private const int TXT_LIUBEI_NAME = 983;
    private const int TXT_CAOCAO_NAME = 976;
    private const int TXT_SPEED_UP_LIMIT_TIP = 991;
    /// <summary>
    /// Non-zero while a TimeUtil call is pending; onHide cancels that call and puts the id back to
    /// 0.
    /// </summary>
    private int mCountDownTimerId;
    /// <summary>
    /// Seconds shown on the battle timer; set from TotalTime when the battle starts, reduced by
    /// Update only while not paused, and never below 0.
    /// </summary>
    private float mTimeLeft;
    /// <summary>
    /// Update does nothing but the debug key check until showMainUI sets this after the intro has
    /// finished.
    /// </summary>
    private bool mStartCountDown;
    /// <summary>
    /// Time.time of the last UI tick; Update measures both the tick gate and the countdown step
    /// from it.
    /// </summary>
    private float mLastTickTime;
    /// <summary>
    /// Mirrors the last pause() call; while true the countdown stops and cooldown start times are
    /// pushed forward each tick.
    /// </summary>
    private bool mPause;
    /// <summary>
    /// Components added in onShow that host the blue-side and red-side skill and backup coroutines;
    /// destroying them in onHide ends any coroutine they are running.
    /// </summary>
    private EmptyComponent mECLeftArmyAction;
    private EmptyComponent mECRightArmyAction;
    /// <summary>
    /// Model and troop-type resource paths collected in onPrepare; OnSceneLoaded passes each one to
    /// SkinnedMeshOptimizer after loading.
    /// </summary>
    private HashSet<string> mSetModelPath = new HashSet<string>();
    /// <summary>
    /// Army id to banner clone; a banner is created by fillBanner and destroyed in onHide.
    /// </summary>
    private Dictionary<int, GameObject> mDicBanner = new Dictionary<int, GameObject>();
    /// <summary>
    /// Army ids whose banners sortBanners reorders each tick; armies are added on fill or backup
    /// creation and removed on retreat.
    /// </summary>
    private List<int> mListBannerSequence = new List<int>();
    private List<int> mListTmpBannerSequence = new List<int>();
    /// <summary>
    /// The banner currently enlarged by OnArmyTargetDisplay, so its scale can be set back when
    /// another target is shown.
    /// </summary>
    private GameObject mCurTargetBanner;
    private bool playIntroductionFinish = false;
    /// <summary>
    /// Busy flags that performSkill, performSkillWithoutUI, backupShowUp and nanhuaScenario poll
    /// before they start taking over the screen.
    /// </summary>
    private bool mRetreating = false;
    private bool mBackuping = false;
    private bool mStrateging = false;
    private bool mSkilling = false;
    /// <summary>
    /// When true, OnPerformSkillUI and OnCreateBackupArmy start no card animation coroutine; the
    /// no-UI skill path still runs when the skill setting is off.
    /// </summary>
    private bool mDebug = false;
    /// <summary>
    /// Parent object for hit, miss, buff and status prompt sprites; created in onShow and destroyed
    /// in onHide.
    /// </summary>
    private GameObject mPromptSpritesRoot;
    /// <summary>
    /// Time.time when the buff, debuff and bad-state sounds were last played; OnAddEffectStatus
    /// plays each sound at most once per 0.2 s.
    /// </summary>
    private float mLastNegBuffTime;
    private float mLastPosBuffTime;
    private float mLastNegStatusTime;
    /// <summary>
    /// Minimum seconds between two status prompts for the same army; the same value is passed as a
    /// duration to the ScalePingpong pulses.
    /// </summary>
    private const float STATUS_PLAY_INTERVAL = 1.3f;
    /// <summary>
    /// Retreat effect clones; onHide destroys any still listed, which covers effects whose
    /// retreatEffect coroutine was stopped before its own destroy step.
    /// </summary>
    private List<GameObject> mListTempEffect = new List<GameObject>();
    /// <summary>
    /// Per-army queue of status ids waiting to be shown; Update pops the first entry when the
    /// army's interval has passed.
    /// </summary>
    private Dictionary<int, List<int>> mDicStatusPlayList = new Dictionary<int, List<int>>();
    /// <summary>
    /// Time.time when each army last showed a status prompt; it is seeded at -STATUS_PLAY_INTERVAL
    /// so the army's first status can play on the next tick.
    /// </summary>
    private Dictionary<int, float> mDicStatusLastPlayTime = new Dictionary<int, float>();
    /// <summary>
    /// Per-army cooldown start data written by OnSkillCoolBegin; Update reads it each tick to set
    /// the grid's cooldown fill.
    /// </summary>
    private readonly Dictionary<int, SkillCoolBeginData> mDicSkillCoolBegin = new Dictionary<int, SkillCoolBeginData>();
    /// <summary>
    /// True for an army whose cooldown has just ended but whose ready effect Update has not played
    /// yet; Update sets it back to false after playing it.
    /// </summary>
    private readonly Dictionary<int, bool> mDicSkillCoolEnd = new Dictionary<int, bool>();
    /// <summary>
    /// Skill grid objects in use, taken from the end of m_skill_grids, in the same order as
    /// BlueSide.listHero.
    /// </summary>
    private readonly List<GameObject> mListUsedSkillGrid = new List<GameObject>();
    /// <summary>
    /// Hero id to its skill grid, used for HP and retreat updates; the entry is removed when the
    /// army retreats.
    /// </summary>
    private readonly Dictionary<int, GBattleSkillGrid> mDicBattleSkillGrid = new Dictionary<int, GBattleSkillGrid>();
    /// <summary>
    /// Set by OnSkillPreEffectFinishied; the skill coroutines clear it when they start and wait for
    /// it before resuming the battle.
    /// </summary>
    private bool mSkillPreEffectFinished = false;
    /// <summary>
    /// True while the pause menu is open; OnPressArmy then ignores presses so releasing an army
    /// cannot resume the battle under the menu.
    /// </summary>
    private bool mBigPause = false;
    /// <summary>
    /// True while a scripted scenario plays; each scenario's end callback clears it, and the intro,
    /// result and card coroutines wait on it.
    /// </summary>
    private bool mPlayingScenario = false;
    /// <summary>
    /// Set while the pause menu's hide animation runs so a second resume click is ignored;
    /// OnClickPause clears it.
    /// </summary>
    private bool mPauseHiding = false;
    /// <summary>
    /// Set by tapping a skill or backup card; the animation loops check it to hide the card or cut
    /// their remaining waits.
    /// </summary>
    private bool mSkipAnim = false;
    /// <summary>
    /// Speed level 0, 1 or 2; fillSpeedUp shows the matching icon and speedUp passes it to
    /// BattleMgr and Settings.
    /// </summary>
    private int mSpeedUpLevel;
    /// <summary>
    /// Flags that make each demo-battle skill or guide scenario play only once per panel instance;
    /// nothing shown here resets them.
    /// </summary>
    private bool mGuanyuSkill = false;
    private bool mZhangfeiSkill = false;
    private bool mLiubeiSkill = false;
    private bool mNanhuaSkill = false;
    private bool mZhangjiaoFirstSkill = false;
    private bool mZhangjiaoSecondSkill = false;
    /// <summary>
    /// Last press state recorded by OnPressArmy; performSkillWithoutUI re-applies bigPause when a
    /// press is still held as the skill ends.
    /// </summary>
    private bool mCurrentPressBlueArmyStatus;
    private GameObject m_battle_start_effect;
    private GameObject m_battle_start_effect_0;
    private GameObject m_mask;
    private GameObject m_move_demo;
    private GameObject m_hand;
    private GameObject m_zhangfei_frame;
    private GameObject m_nanhua_frame;
    private GHole m_hole;
    private GameObject m_demo_mask;
    private GameObject m_main_ui;
    private GBattleBanner m_banner;
    private GameObject btn_auto;
    private GameObject m_auto_set;
    private GameObject m_auto_cancel;
    private GameObject m_effect_tuoguan;
    private GameObject btn_debug_exit;
    private GameObject m_speed_up;
    private GameObject m_effect_jiasu;
    private GameObject m_speed_1;
    private GameObject m_speed_2;
    private GameObject m_speed_3;
    private GameObject btn_pause;
    private GameObject m_time_num_3_0;
    private GameObject m_time_num_3_1;
    private GameObject m_time_num_3_2;
    private GameObject m_time_num_2_0;
    private GameObject m_time_num_2_1;
    /// <summary>
    /// Grid objects listed by the UIGameObjectList on m_skill_grids, in that list's order;
    /// fillSkillGrids fills them from the end.
    /// </summary>
    private GameObject[] m_skill_grids;
    private GameObject m_skill_gridsObj;
    private GBattleSkillGrid grp_unite_1;
    private GBattleSkillGrid grp_unite_2;
    private GBattleSkillGrid grp_unite_3;
    private GBattleSkillGrid grp_unite_4;
    private GBattleBackup m_backup_enemy;
    private GBattleBackup m_backup_self;
    private GameObject m_prompts;
    private GBattleSkill m_skill_enemy;
    private GBattleSkill m_skill_self;
    private GameObject m_pause;
    private GameObject btn_sound;
    private GameObject m_sound_off;
    private GameObject m_sound_on;
    private GameObject btn_resume;
    private GameObject btn_exit;
    private GameObject btn_music;
    private GameObject m_music_off;
    private GameObject m_music_on;
    private GameObject btn_skill;
    private GameObject m_skill_off;
    private GameObject m_skill_on;
    #region Overridden from View
    /// <summary>
    /// Wires the button handlers once; tapping any of the four card panels (own or enemy skill, own
    /// or enemy backup) only sets mSkipAnim.
    /// </summary>
    protected override void onInit()
    {
        mHideSceneOnShow = false;
        UIEventListener.Get(btn_debug_exit).onClick = OnClickDebugExit;
        UIEventListener.Get(btn_auto).onClick = OnClickAuto;
        UIEventListener.Get(btn_pause).onClick = OnClickPause;
        UIEventListener.Get(btn_resume).onClick = OnClickResume;
        UIEventListener.Get(btn_exit).onClick = OnClickExit;
        UIEventListener.Get(btn_sound).onClick = OnClickSound;
        UIEventListener.Get(btn_skill).onClick = OnClickSkillSetting;
        UIEventListener.Get(btn_music).onClick = OnClickMusic;
        UIEventListener.Get(m_skill_self.gameObject).onClick = OnClickSkip;
        UIEventListener.Get(m_skill_enemy.gameObject).onClick = OnClickSkip;
        UIEventListener.Get(m_backup_enemy.gameObject).onClick = OnClickSkip;
        UIEventListener.Get(m_backup_self.gameObject).onClick = OnClickSkip;
        UIEventListener.Get(m_speed_up).onClick = OnClickSpeedUp;
    }
    protected override void onDestroy()
    {
    }
    /// <summary>
    /// Runs before the panel is shown: it hides other views, shows LoadingPanel, and queues one
    /// group load made of the terrain scene plus cached asset bundles for every model, troop-type
    /// resource and active-skill effect the battle's heroes and NPCs use.
    /// </summary>
    protected override void onPrepare(object param = null)
    {
        Singleton<PlatformMgr>.Instance.HidePlatformToolbar();
        ViewManager.GetInstance().HideAll();
        ViewManager.GetInstance().ShowView<LoadingPanel>(-1, false);
        Singleton<LoadMgr>.Instance.ClearLoadGroup();
        LoadTask task = new LoadTask();
        task.resource = cfg.TerrainCfg.Get(Singleton<BattleMgr>.Instance.SceneId).resouce;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        HashSet<int> sHeroCfgId = new HashSet<int>();
        HashSet<int> sNpcCfgId = new HashSet<int>();
        HashSet<int> sArmyId = new HashSet<int>();
        HashSet<int> sSkillId = new HashSet<int>();
        // Heroes of type 0 are looked up in HeroCfg and all other types in NpcCfg; the hash sets
        // keep each config id once even when several armies share a type.
        foreach (var hero in Singleton<BattleMgr>.Instance.RedSide.listHero)
        {
            if (hero.type == 0)
            {
                sHeroCfgId.Add(hero.typeId);
            }
            else
            {
                sNpcCfgId.Add(hero.typeId);
            }
        }
        foreach (var hero in Singleton<BattleMgr>.Instance.BlueSide.listHero)
        {
            if (hero.type == 0)
            {
                sArmyId.Add(hero.id);
                sHeroCfgId.Add(hero.typeId);
            }
            else
            {
                sNpcCfgId.Add(hero.typeId);
            }
        }
        foreach (var hero in Singleton<BattleMgr>.Instance.BlueBackups)
        {
            if (hero.type == 0)
            {
                sArmyId.Add(hero.id);
                sHeroCfgId.Add(hero.typeId);
            }
            else
            {
                sNpcCfgId.Add(hero.typeId);
            }
        }
        foreach (var hero in Singleton<BattleMgr>.Instance.RedBackups)
        {
            if (hero.type == 0)
            {
                sArmyId.Add(hero.id);
                sHeroCfgId.Add(hero.typeId);
            }
            else
            {
                sNpcCfgId.Add(hero.typeId);
            }
        }
        HashSet<string> setPath = new HashSet<string>();
        // Each hero config adds its model and troop-type resource to mSetModelPath and all its
        // skills to sSkillId; NPC configs below add their natureSkills instead.
        foreach (var it in sHeroCfgId)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(it);
            cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            mSetModelPath.Add(modelCfg.model);
            mSetModelPath.Add(cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId).resource);
            foreach (var skill in heroCfg.skills)
            {
                sSkillId.Add(skill);
            }
        }
        foreach (var it in sNpcCfgId)
        {
            cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(it);
            cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(npcCfg.modelId);
            mSetModelPath.Add(modelCfg.model);
            mSetModelPath.Add(cfg.BingZhongCfg.Get(npcCfg.bingZhongCfgId).resource);
            foreach (var skill in npcCfg.natureSkills)
            {
                sSkillId.Add(skill);
            }
        }
        HashSet<string> setAudioResource = new HashSet<string>();
        // Only active skills contribute effect paths, and empty effect strings are skipped, so
        // setPath holds each non-empty pre-, self- and target-effect path once.
        foreach (var skillId in sSkillId)
        {
            cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
            if (skillCfg is cfg.ActiveSkillCfg)
            {
                cfg.ActiveSkillCfg activeCfg = skillCfg as cfg.ActiveSkillCfg;
                if (activeCfg.preEffect1.Length > 0)
                {
                    string resource = activeCfg.preEffect1;
                    setPath.Add(resource);
                }
                if (activeCfg.preEffect2.Length > 0)
                {
                    string resource = activeCfg.preEffect2;
                    setPath.Add(resource);
                }
                if (activeCfg.selfEffect.Length > 0)
                {
                    string resource = activeCfg.selfEffect;
                    setPath.Add(resource);
                }
                if (activeCfg.targetEffect1.Length > 0)
                {
                    string resource = activeCfg.targetEffect1;
                    setPath.Add(resource);
                }
                if (activeCfg.targetEffect2.Length > 0)
                {
                    string resource = activeCfg.targetEffect2;
                    setPath.Add(resource);
                }
            }
        }
        foreach (var skillMusic in setAudioResource)
        {
            Singleton<BattleResourceMgr>.Instance.AddResource(skillMusic);
            task = new LoadTask();
            task.resource = skillMusic;
            task.cache = true;
            task.type = LoadTask.ResType.AssetBundle;
            task.percent = 5;
            Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        }
        // Each path is registered with BattleResourceMgr and queued as a cached asset bundle with
        // a percent value of 5, while the scene task above uses 100.
        foreach (var modelCfg in mSetModelPath)
        {
            Singleton<BattleResourceMgr>.Instance.AddResource(modelCfg);
            task = new LoadTask();
            task.resource = modelCfg;
            task.cache = true;
            task.type = LoadTask.ResType.AssetBundle;
            task.percent = 5;
            Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        }
        foreach (var path in setPath)
        {
            Singleton<BattleResourceMgr>.Instance.AddResource(path);
            task = new LoadTask();
            task.resource = path;
            task.cache = true;
            task.type = LoadTask.ResType.AssetBundle;
            task.percent = 5;
            Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        }
        // The finish handler is attached before loading starts; OnSceneLoaded removes itself when
        // it runs.
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished += OnSceneLoaded;
        Singleton<LoadMgr>.Instance.StartGroupLoad();
    }
    // View.Show()
    protected override void onShow(object param = null, Type childView = null)
    {
        // Resets per-battle state, hides every overlay, fills the banners and grids, starts the
        // intro coroutine and subscribes the BattleEvent handlers.
        mPlayingScenario = false;
        mBigPause = false;
        mListUsedSkillGrid.Clear();
        mDicSkillCoolBegin.Clear();
        mDicSkillCoolEnd.Clear();
        mDicBattleSkillGrid.Clear();
        mListUsedSkillGrid.Clear();
        m_battle_start_effect.SetActive(false);
        m_pause.SetActive(false);
        SetShowMainUI(false);
        // A hole id of -1 hides the guide hole.
        showHole(-1);
        m_move_demo.SetActive(false);
        m_demo_mask.SetActive(Singleton<BattleMgr>.Instance.IsDemoBattle());
        Singleton<SpearPathRenderer>.Instance.HidePointLine();
        m_backup_self.gameObject.SetActive(false);
        m_backup_enemy.gameObject.SetActive(false);
        m_skill_enemy.gameObject.SetActive(false);
        m_skill_self.gameObject.SetActive(false);
        m_battle_start_effect.SetActive(false);
        // fillMainUI runs before the handlers below are attached because several of them index
        // mDicBanner and the skill grids by army id.
        fillMainUI();
        StartCoroutine(showMainUI());
        // Every subscription here has a matching removal in onHide; a handler added here without
        // one there would keep running after the panel hides and would be attached twice on the
        // next show.
        BattleEvent.OnPerformSkillResult += OnPerformSkillResult;
        BattleEvent.OnArmyHpChanged += OnArmyHpChanged;
        BattleEvent.OnHeadScreenPositionChanged += OnHeadScreenPositionChanged;
        BattleEvent.OnBattleFieldCameraPositionChanged += OnBattleFieldCameraPositionChanged;
        BattleEvent.OnArmyRetreat += OnArmyRetreat;
        BattleEvent.OnReceiveBattleResult += OnReceiveBattleResult;
        BattleEvent.OnCreateBackupArmy += OnCreateBackupArmy;
        BattleEvent.OnPerformSkillUI += OnPerformSkillUI;
        BattleEvent.OnAddEffectStatus += OnAddEffectStatus;
        BattleEvent.OnArmyTargetDisplay += OnArmyTargetDisplay;
        BattleEvent.OnSkillCoolBegin += OnSkillCoolBegin;
        BattleEvent.OnSkillCoolEnd += OnSkillCoolEnd;
        BattleEvent.OnSkillPreEffectFinishied += OnSkillPreEffectFinishied;
        BattleEvent.OnPressArmy += OnPressArmy;
        BattleEvent.OnSkillAnimEnd += OnSkillAnimEnd;
        // Separate coroutine hosts for the two sides, so onHide can end their coroutines by
        // destroying the components.
        mECLeftArmyAction = gameObject.AddComponent<EmptyComponent>();
        mECRightArmyAction = gameObject.AddComponent<EmptyComponent>();
        mCurTargetBanner = null;
        // The prompt root sits next to m_prompts on the TITAN_UI layer with an identity local
        // transform before it is handed to PromptSpritesMgr.
        mPromptSpritesRoot = new GameObject("Prompt Sprites Root");
        mPromptSpritesRoot.layer = LayerMask.NameToLayer("TITAN_UI");
        mPromptSpritesRoot.transform.parent = m_prompts.transform.parent;
        mPromptSpritesRoot.transform.localPosition = Vector3.zero;
        mPromptSpritesRoot.transform.localRotation = Quaternion.identity;
        mPromptSpritesRoot.transform.localScale = Vector3.one;
        Singleton<PromptSpritesMgr>.Instance.Init(mPromptSpritesRoot);
        m_mask.SetActive(false);
    }
    // View.Hide()
    protected override void onHide(Type childView = null)
    {
        // Clears every per-battle collection and timer, removes the handlers added in onShow, and
        // destroys the banners, coroutine hosts, temporary effects and prompt root.
        mPlayingScenario = false;
        mBigPause = false;
        mLastNegBuffTime = 0;
        mLastPosBuffTime = 0;
        mLastNegStatusTime = 0;
        mDicSkillCoolBegin.Clear();
        mDicSkillCoolEnd.Clear();
        mListUsedSkillGrid.Clear();
        mDicBattleSkillGrid.Clear();
        Singleton<BattleFieldCamera>.Instance.Reset();
        mListBannerSequence.Clear();
        mListTmpBannerSequence.Clear();
        mSetModelPath.Clear();
        mDicStatusLastPlayTime.Clear();
        mDicStatusPlayList.Clear();
        mTimeLeft = 0;
        // Cancels a pending TimeUtil call only when an id is held, then marks none pending.
        if (mCountDownTimerId != 0)
        {
            TimeUtil.CancelCall(mCountDownTimerId);
            mCountDownTimerId = 0;
        }
        mSetModelPath.Clear();
        BattleEvent.OnPerformSkillResult -= OnPerformSkillResult;
        BattleEvent.OnArmyHpChanged -= OnArmyHpChanged;
        BattleEvent.OnHeadScreenPositionChanged -= OnHeadScreenPositionChanged;
        BattleEvent.OnBattleFieldCameraPositionChanged -= OnBattleFieldCameraPositionChanged;
        BattleEvent.OnArmyRetreat -= OnArmyRetreat;
        BattleEvent.OnReceiveBattleResult -= OnReceiveBattleResult;
        BattleEvent.OnCreateBackupArmy -= OnCreateBackupArmy;
        BattleEvent.OnPerformSkillUI -= OnPerformSkillUI;
        BattleEvent.OnAddEffectStatus -= OnAddEffectStatus;
        BattleEvent.OnArmyTargetDisplay -= OnArmyTargetDisplay;
        BattleEvent.OnSkillCoolBegin -= OnSkillCoolBegin;
        BattleEvent.OnSkillCoolEnd -= OnSkillCoolEnd;
        BattleEvent.OnSkillPreEffectFinishied -= OnSkillPreEffectFinishied;
        BattleEvent.OnPressArmy -= OnPressArmy;
        BattleEvent.OnSkillAnimEnd -= OnSkillAnimEnd;
        Singleton<PromptSpritesMgr>.Instance.Release();
        // Banner clones are destroyed before the dictionary is cleared, so a later show builds
        // fresh ones.
        foreach (var it in mDicBanner.Values)
        {
            Object.Destroy(it);
        }
        mDicBanner.Clear();
        // Destroying the hosts ends the skill and backup coroutines they run; StopAllCoroutines at
        // the end covers only coroutines started on this component.
        Object.Destroy(mECLeftArmyAction);
        Object.Destroy(mECRightArmyAction);
        foreach (var effect in mListTempEffect)
        {
            Object.Destroy(effect);
        }
        mListTempEffect.Clear();
        mPause = false;
        Singleton<SpearPathRenderer>.Instance.HidePointLine();
        Singleton<SpearPathRenderer>.Instance.Tick();
        Singleton<PromptSpritesMgr>.Instance.Release();
        // The prompt root is destroyed immediately, after PromptSpritesMgr has released it.
        Object.DestroyImmediate(mPromptSpritesRoot);
        StopAllCoroutines();
    }
    #endregion Overridden from View
    private void fillMainUI()
    {
        fillSkillGrids();
        fillBanners();
        btn_pause.SetActive(true);
        btn_auto.SetActive(true);
        m_speed_up.SetActive(true);
        bool auto = Singleton<BattleMgr>.Instance.IsAuto();
        // A saved auto setting is turned off when auto battle is not yet unlocked, and the
        // corrected value is written back through SetAutoBattle below.
        if (auto && !Singleton<FunctionActivateMgr>.Instance.CheckAutoBattleLimit(false))
        {
            auto = false;
        }
        // The auto-battle hint effect shows only while IntroductionMgr still wants it and auto
        // battle is unlocked.
        if (!Singleton<IntroductionMgr>.Instance.DisplayTuoGuan())
        {
            m_effect_tuoguan.SetActive(false);
        }
        else
        {
            m_effect_tuoguan.SetActive(Singleton<FunctionActivateMgr>.Instance.CheckAutoBattleLimit(false));
        }
        // The speed-up hint shows only while IntroductionMgr wants it and the role has reached
        // SPEED_UP_2_LIMIT_LEVEL.
        if (Singleton<IntroductionMgr>.Instance.DisplayJiaSu() && Singleton<RoleMgr>.Instance.Level >= cfg.Consts.SPEED_UP_2_LIMIT_LEVEL)
        {
            m_effect_jiasu.SetActive(true);
        }
        else
        {
            m_effect_jiasu.SetActive(false);
        }
        Singleton<Settings>.Instance.SetAutoBattle(auto);
        m_auto_cancel.SetActive(auto);
        m_auto_set.SetActive(!auto);
        bool musicOn = Singleton<Settings>.Instance.IsMusicOn();
        m_music_on.SetActive(musicOn);
        m_music_off.SetActive(!musicOn);
        bool soundOn = Singleton<Settings>.Instance.IsSoundOn();
        m_sound_on.SetActive(soundOn);
        m_sound_off.SetActive(!soundOn);
        bool skillOn = Singleton<Settings>.Instance.IsSkillOn();
        m_skill_on.SetActive(skillOn);
        m_skill_off.SetActive(!skillOn);
        // The cast drops the fraction, so a TotalTime of 90.7 first shows 90.
        updateTime((int)Singleton<BattleMgr>.Instance.TotalTime);
        if (Singleton<BattleMgr>.Instance.IsDemoBattle())
        {
            btn_pause.SetActive(false);
            btn_auto.SetActive(false);
            m_auto_set.SetActive(false);
            m_auto_cancel.SetActive(false);
            m_speed_up.SetActive(false);
            mSpeedUpLevel = 0;
            speedUp();
        }
    }
    private void OnHeadScreenPositionChanged(int id, Vector3 pos)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        if (army.retreat)
        {
            return;
        }
        mDicBanner[id].transform.position = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(pos);
        adjustHeadPosition(id, mDicBanner[id]);
        mDicBanner[id].SetActive(true);
    }
    // 入场动画
    IEnumerator showMainUI()
    {
        // Waits for the whole intro, then shows the UI, starts the battle and the countdown;
        // mLastTickTime is set to now so the first tick does not subtract the time the intro took.
        yield return StartCoroutine(battleStart());
        SetShowMainUI(true);
        Singleton<SpearPathRenderer>.Instance.ShowPointLine();
        Singleton<BattleMgr>.Instance.StartBattle();       
        mStartCountDown = true;
        mTimeLeft = Singleton<BattleMgr>.Instance.TotalTime;
        mLastTickTime = Time.time;
        Singleton<BattleFieldCamera>.Instance.AutoMove();
        if (BattleEvent.OnStartTiming != null)
        {
            BattleEvent.OnStartTiming();
        }
        yield return 0;
    }

    IEnumerator battleStart()
    {
        beforeBattle();
        while (mPlayingScenario)
        {
            yield return true;
        }
        Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.StartBegin);
        m_battle_start_effect.SetActive(true);
        yield return new WaitForSeconds(2);
        m_battle_start_effect.SetActive(false);
        Singleton<BattleFieldCamera>.Instance.InitPinch();
        mSpeedUpLevel = Singleton<Settings>.Instance.GetSpeedUpLevel();
        if (mSpeedUpLevel == 2 && Singleton<RoleMgr>.Instance.Level < cfg.Consts.SPEED_UP_3_LIMIT_LEVEL)
        {
            mSpeedUpLevel = 1;
        }
        if (mSpeedUpLevel == 1 && Singleton<RoleMgr>.Instance.Level < cfg.Consts.SPEED_UP_2_LIMIT_LEVEL)
        {
            mSpeedUpLevel = 0;
        }
        if (Singleton<RoleMgr>.Instance.Level <= 1)
        {
            mSpeedUpLevel = 0;
        }
        speedUp();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            Singleton<BattleMgr>.Instance.TestSwitch = !Singleton<BattleMgr>.Instance.TestSwitch;
        }
        if (!mStartCountDown)
        {
            return;
        }
        // Head positions tick every frame; everything after the gate below runs at most once per
        // TICK_DURATION.
        Singleton<HeadController>.Instance.TickPosition(Time.deltaTime);
        Singleton<HeadController>.Instance.Tick(Time.deltaTime);
        float time = Time.time;
        if (time - mLastTickTime < TICK_DURATION)
        {
            return;
        }

        sortBanners();
        Singleton<PromptTextMgr>.Instance.Update();
        // The step is the real time since the last tick, not TICK_DURATION: with ticks 0.25 s
        // apart, 0.25 s is taken off the timer.
        float tickDeltaTime = Time.time - mLastTickTime;
        if (!mPause)
        {
            mTimeLeft -= tickDeltaTime;
        }
        if (mTimeLeft < 0)
        {
            mTimeLeft = 0;
        }
        updateTime((int)mTimeLeft);
        mLastTickTime = time;
        // Each army shows at most one queued status per tick, and only when more than
        // STATUS_PLAY_INTERVAL has passed since its last one. Only the lists and the other
        // dictionary change inside the loop, so the enumeration over mDicStatusPlayList stays
        // valid; keys must not be added or removed here.
        foreach (var kvp in mDicStatusPlayList)
        {
            int armyId = kvp.Key;
            List<int> playList = kvp.Value;
            if (playList.Count == 0)
            {
                continue;
            }
            if (time - mDicStatusLastPlayTime[armyId] > STATUS_PLAY_INTERVAL)
            {
                int statusId = playList[0];
                mDicStatusLastPlayTime[armyId] = time;
                mDicStatusPlayList[armyId].RemoveAt(0);
                playStatus(armyId, statusId);
            }
        }
        // Each used grid finds its army through the hero id attached to m_skill; grids of
        // retreated armies are skipped.
        foreach (var skillGO in mListUsedSkillGrid)
        {
            GBattleSkillGrid gBattleSkillGrid = skillGO.GetComponent<GBattleSkillGrid>();
            int armyId = UIContext.Get<int>(gBattleSkillGrid.m_skill);
            Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
            if (army.retreat)
            {
                continue;
            }
            if (mDicSkillCoolBegin.ContainsKey(armyId))
            {
                SkillCoolBeginData data = mDicSkillCoolBegin[armyId];
                // While paused, the cooldown start time moves forward by the tick step, so paused
                // time does not count toward the cooldown.
                if (mPause)
                {
                    data.beginTime += tickDeltaTime;
                }
                if (data.begin)
                {
                    // The fill is the share of cooldown still left: with coolTime 10 and 4 s
                    // elapsed, (10 - 4) / 10 = 0.6; after 12 s the value is negative and is
                    // clamped to 0.
                    float curCoolTime = time - data.beginTime;
                    if (curCoolTime < 0)
                    {
                        curCoolTime = 0;
                    }
                    float amount = (data.coolTime - curCoolTime) / data.coolTime;
                    if (amount < 0)
                    {
                        amount = 0;
                    }
                    gBattleSkillGrid.m_cool.GetComponent<UISprite>().fillAmount = amount;
                    gBattleSkillGrid.m_effect_can_perform.SetActive(false);
                }
            }
            // A finished cooldown plays its ready effects once: the flag is cleared first, the
            // cover is removed, the ready icon flickers and the skill button pulses.
            if ((mDicSkillCoolEnd.ContainsKey(armyId)) && mDicSkillCoolEnd[armyId])
            {
                mDicSkillCoolEnd[armyId] = false;
                gBattleSkillGrid.m_skill.transform.localScale = Vector3.one;
                StartCoroutine(Utils.FlickEffect(new GameObject[] { gBattleSkillGrid.m_effect_skill_ok }, 2));
                gBattleSkillGrid.m_cool.GetComponent<UISprite>().fillAmount = 0;
                gBattleSkillGrid.m_effect_can_perform.SetActive(true);
                StartCoroutine(Utils.ScalePingpong(gBattleSkillGrid.m_skill, 1, TICK_DURATION, 1.0f, STATUS_PLAY_INTERVAL, 0.9f));
                // In a demo battle that is not already in a scenario, the first time the hero
                // named by TXT_GUANYU_NAME, TXT_ZHANGFEI_NAME or TXT_LIUBEI_NAME gets a ready
                // skill, the battle pauses, the UI hides and that hero's scenario plays.
                if (Singleton<BattleMgr>.Instance.IsDemoBattle() && !mPlayingScenario)
                {
                    if (Singleton<BattleMgr>.Instance.GetHero(armyId).name == Utils.GetString(TXT_GUANYU_NAME) && (!mGuanyuSkill))
                    {
                        mGuanyuSkill = true;
                        mPlayingScenario = true;
                        ScenarioEvent.OnScenarioEnd = OnGuanyuSkillScenarioEnd;
                        bigPause(true);
                        SetShowMainUI(false);
                        Singleton<ScenarioMgr>.Instance.PlayScenario(101, null);
                    }
                    else
                        if (Singleton<BattleMgr>.Instance.GetHero(armyId).name == Utils.GetString(TXT_ZHANGFEI_NAME) && (!mZhangfeiSkill))
                        {
                            mZhangfeiSkill = true;
                            mPlayingScenario = true;
                            ScenarioEvent.OnScenarioEnd = OnZhangfeiSkillScenarioEnd;
                            bigPause(true);
                            SetShowMainUI(false);
                            Singleton<ScenarioMgr>.Instance.PlayScenario(108, null);
                        }
                        else
                            if (Singleton<BattleMgr>.Instance.GetHero(armyId).name == Utils.GetString(TXT_LIUBEI_NAME) && (!mLiubeiSkill))
                            {
                                mLiubeiSkill = true;
                                mPlayingScenario = true;
                                ScenarioEvent.OnScenarioEnd = OnLiubeiSkillScenarioEnd;
                                bigPause(true);
                                SetShowMainUI(false);
                                Singleton<ScenarioMgr>.Instance.PlayScenario(107, null);
                            }
                }
            }
        }
    }

    /// <summary>
    /// These three end callbacks differ only in the hole they show. They leave the battle paused;
    /// OnClickSkillGrid resumes it when the highlighted grid is tapped.
    /// </summary>
    void OnGuanyuSkillScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
        SetShowMainUI(true);
        showHole(37);
        m_demo_mask.SetActive(false);
    }

    void OnZhangfeiSkillScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
        SetShowMainUI(true);
        showHole(39);
        m_demo_mask.SetActive(false);
    }

    void OnLiubeiSkillScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
        SetShowMainUI(true);
        showHole(38);
        m_demo_mask.SetActive(false);
    }

    void updateTime(int time)
    {
        if (time >= 100)
        {
            m_time_num_3_0.SetActive(true);
            m_time_num_3_1.SetActive(true);
            m_time_num_3_2.SetActive(true);
            m_time_num_2_0.SetActive(false);
            m_time_num_2_1.SetActive(false);
            SetUISpriteName(m_time_num_3_0, Utils.GetString(TXT_TIME_SPRITE_0 + time / 100), false);
            SetUISpriteName(m_time_num_3_1, Utils.GetString(TXT_TIME_SPRITE_0 + (time % 100) / 10), false);
            SetUISpriteName(m_time_num_3_2, Utils.GetString(TXT_TIME_SPRITE_0 + time % 10), false);
        }
        else
            if (time < 100 && time >= 10)
            {
                m_time_num_3_0.SetActive(false);
                m_time_num_3_1.SetActive(false);
                m_time_num_3_2.SetActive(false);
                m_time_num_2_0.SetActive(true);
                m_time_num_2_1.SetActive(true);
                SetUISpriteName(m_time_num_2_0, Utils.GetString(TXT_TIME_SPRITE_0 + time / 10), false);
                SetUISpriteName(m_time_num_2_1, Utils.GetString(TXT_TIME_SPRITE_0 + time % 10), false);
            }
            else
            {
                m_time_num_3_0.SetActive(false);
                m_time_num_3_1.SetActive(true);
                m_time_num_3_2.SetActive(false);
                m_time_num_2_0.SetActive(false);
                m_time_num_2_1.SetActive(false);
                SetUISpriteName(m_time_num_3_1, Utils.GetString(TXT_TIME_SPRITE_0 + time % 10), false);
            }
    }

    void fillBanner(int armyId, bool isBackup = false)
    {
        // Instantiate copies the template's active state, so the template is switched on only for
        // the copy and off again; an existing banner for the id is reused.
        m_banner.gameObject.SetActive(true);
        GameObject goBanner = mDicBanner.ContainsKey(armyId) ? mDicBanner[armyId] : Instantiate(m_banner.gameObject) as GameObject;
        m_banner.gameObject.SetActive(false);

        goBanner.transform.parent = m_banner.transform.parent;
        goBanner.transform.localPosition = Vector3.zero;
        goBanner.transform.localScale = Vector3.one;

        GBattleBanner gBanner = goBanner.GetComponent<GBattleBanner>();
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        SetLabelText(gBanner.txt_name, army.name);
        cfg.BingZhongCfg bingzhongCfg = cfg.BingZhongCfg.Get(army.bingzhongCfgId);
        SetUISpriteName(gBanner.m_Bingzhong, bingzhongCfg.iconAtlasInBattle, bingzhongCfg.iconSpriteInBattle);
        SetProgressBar(gBanner.pgsb_hp, (float)army.hp / army.hpMax);
        // The leader frame is used when the army is the main hero of either side.
        bool isPrimaryGeneral = (Singleton<BattleMgr>.Instance.BlueSide.mainHero != null && Singleton<BattleMgr>.Instance.BlueSide.mainHero.id == armyId)
                             || (Singleton<BattleMgr>.Instance.RedSide.mainHero != null && Singleton<BattleMgr>.Instance.RedSide.mainHero.id == armyId);
        gBanner.m_head_frame.SetActive(!isPrimaryGeneral);
        gBanner.m_head_frame_leader.SetActive(isPrimaryGeneral);
        battle.msg.Hero hero = Singleton<BattleMgr>.Instance.GetHero(armyId);
        cfg.HeroModelCfg modelCfg = null;
        // Type 0 heroes take their model from HeroCfg and type 1 from NpcCfg; other types leave
        // modelCfg null.
        if (hero.type == 0)
        {
            modelCfg = cfg.HeroModelCfg.Get(cfg.HeroCfg.Get(hero.typeId).modelId);
        }
        else if (hero.type == 1)
        {
            modelCfg = cfg.HeroModelCfg.Get(cfg.NpcCfg.Get(hero.typeId).modelId);
        }
        SetUISpriteName(gBanner.m_head, modelCfg.headAtlas, modelCfg.headSprite);
        switch (army.side)
        {
            // Blue backups use the yellow HP fill and get no press or drag handlers; other blue
            // banners take press and drag input to command their army. Red banners take drag-over
            // and drag-out for targeting.
            case Army.Side.Blue:
                UIWidget colorFG = (isBackup ? gBanner.m_fg_yellow : gBanner.m_fg_blue).GetComponent<UIWidget>();
                gBanner.pgsb_hp.GetComponent<UISlider>().foregroundWidget = colorFG;
                gBanner.m_fg_blue.SetActive(!isBackup);
                gBanner.m_fg_yellow.SetActive(isBackup);
                gBanner.m_fg_red.SetActive(false);
                if (!isBackup)
                {
                    UIContext.Attach(gBanner.gameObject, army.id);
                    UIEventListener.Get(gBanner.gameObject).onPress = OnPressBlueArmy;
                    UIEventListener.Get(gBanner.gameObject).onDrag = OnDragBlueArmy;
                }
                break;
            case Army.Side.Red:
                gBanner.pgsb_hp.GetComponent<UISlider>().foregroundWidget = gBanner.m_fg_red.GetComponent<UIWidget>();
                gBanner.m_fg_blue.SetActive(false);
                gBanner.m_fg_yellow.SetActive(false);
                gBanner.m_fg_red.SetActive(true);
                UIContext.Attach(gBanner.gameObject, army.id);
                UIEventListener.Get(gBanner.gameObject).onDragOver = OnDragOverRedArmyHead;
                UIEventListener.Get(gBanner.gameObject).onDragOut = OnDragOutRedArmyHead;
                break;
        }
        mDicBanner[armyId] = goBanner;
        goBanner.SetActive(false);
    }

    void OnPressBlueArmy(GameObject go, bool isPress)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
        {
            return;
        }
        int id = UIContext.Get<int>(go);
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove)
        {
            if (Singleton<BattleMgr>.Instance.GetHero(id).name != Utils.GetString(TXT_ZHANGFEI_NAME))
            {
                return;
            }
            if ((!isPress) && (army.TargetArmy != null))
            {
                int targetArmyId = army.TargetArmy.id;
                if (Singleton<BattleMgr>.Instance.GetHero(targetArmyId).name != Utils.GetString(TXT_NANHUA_NAME))
                {
                    army.TargetArmy = null;
					Army.ShowTarget(null);
                }
                else
                {
                    Singleton<BattleMgr>.Instance.IsDemoMove = false;
                    bigPause(false);
                }
            }
        }
        Singleton<ArmyMgr>.Instance.OnPressBlueArmy(army.collider, isPress);
    }

    void OnDragBlueArmy(GameObject go, Vector2 delta)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
        {
            return;
        }
        int id = UIContext.Get<int>(go);
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove)
        {
            if (Singleton<BattleMgr>.Instance.GetHero(id).name != Utils.GetString(TXT_ZHANGFEI_NAME))
            {
                return;
            }
            if (army.TargetArmy != null)
            {
                int targetArmyId = army.TargetArmy.id;
                if (Singleton<BattleMgr>.Instance.GetHero(targetArmyId).name != Utils.GetString(TXT_NANHUA_NAME))
                {
                    army.TargetArmy = null;
					Army.ShowTarget(null);
                }
            }
        }
        Singleton<ArmyMgr>.Instance.OnDragBlueArmy(army.collider, delta);
    }

    void OnDragOverRedArmyHead(GameObject go)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
        {
            return;
        }
        int id = UIContext.Get<int>(go);
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        Singleton<ArmyMgr>.Instance.OnDragOverRedArmyHead(army);
    }

    void OnDragOutRedArmyHead(GameObject go)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
        {
            return;
        }
        int id = UIContext.Get<int>(go);
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        Singleton<ArmyMgr>.Instance.OnDragOutRedArmyHead(army);
    }

    void fillBanners()
    {
        foreach (Army army in Singleton<ArmyMgr>.Instance.ListArmyAll)
        {
            fillBanner(army.id);
            mListBannerSequence.Add(army.id);
            Singleton<HeadController>.Instance.AddArmy(army.id);
        }
    }

    void fillSkillGrids()
    {
        int used = Singleton<BattleMgr>.Instance.BlueSide.listHero.Count;
        for (int i = 0; i < m_skill_grids.Length; i++)
        {
            if (i >= m_skill_grids.Length - used)
            {
                mListUsedSkillGrid.Add(m_skill_grids[i]);
                m_skill_grids[i].SetActive(true);
            }
            else
            {
                m_skill_grids[i].SetActive(false);
            }
        }
        int index = 0;
        foreach (var hero in Singleton<BattleMgr>.Instance.BlueSide.listHero)
        {
            fillSkillGrid(mListUsedSkillGrid[index].GetComponent<GBattleSkillGrid>(), hero);
            index++;
        }
    }

    void fillSkillGrid(GBattleSkillGrid gBattleSkillGrid, battle.msg.Hero hero)
    {
        int skillId = hero.activeSkillId;
        cfg.ActiveSkillCfg skillCfg = cfg.ActiveSkillCfg.Get(skillId);
        SetUISpriteName(gBattleSkillGrid.m_icon, skillCfg.iconAtlas, skillCfg.iconSprite);
        if (hero.type == 1)
        {
            cfg.NpcCfg npc = cfg.NpcCfg.Get(hero.typeId);
            cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(npc.modelId);
            SetUISpriteName(gBattleSkillGrid.m_head, modelCfg.headAtlas, modelCfg.headSprite);
        }
        else if (hero.type == 0)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.typeId);
            cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            SetUISpriteName(gBattleSkillGrid.m_head, modelCfg.headAtlas, modelCfg.headSprite);
        }
        Army army = Singleton<ArmyMgr>.Instance.Get(hero.id);
        SetProgressBar(gBattleSkillGrid.pgsb_hp, (float)army.hp / army.hpMax);
        gBattleSkillGrid.m_cool.GetComponent<UISprite>().fillAmount = 1.0f;
        gBattleSkillGrid.m_effect_skill_ok.SetActive(false);
        gBattleSkillGrid.m_effect_can_perform.SetActive(false);
        gBattleSkillGrid.m_dead_mask.SetActive(false);
        UIEventListener.Get(gBattleSkillGrid.m_skill).onClick = OnClickSkillGrid;
        UIContext.Attach(gBattleSkillGrid.m_skill, hero.id);
        UIContext.Attach(gBattleSkillGrid.gameObject, skillId);
        mDicBattleSkillGrid[hero.id] = gBattleSkillGrid;
    }

    void OnClickSkillGrid(GameObject go)
    {
        if (Singleton<BattleMgr>.Instance.IsDemoMove)
        {
            return;
        }
        if (Singleton<BattleMgr>.Instance.IsDemoBattle())
        {
            bigPause(false);
            showHole(-1);
            m_demo_mask.SetActive(true);
        }
        int hero_id = UIContext.Get<int>(go);
        Singleton<BattleMgr>.Instance.RunSkill(hero_id);
    }

    void OnSceneLoaded()
    {
        mLastNegBuffTime = 0;
        mLastPosBuffTime = 0;
        mLastNegStatusTime = 0;
        Singleton<AudioMgr>.Instance.ReleaseSounds();
        Singleton<AudioMgr>.Instance.StopMainMusic();
        Singleton<AudioMgr>.Instance.PlayBattleMusic();
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= OnSceneLoaded;
        Singleton<SkinnedMeshOptimizer>.Instance.Clear();
        foreach (var path in mSetModelPath)
        {
            Singleton<SkinnedMeshOptimizer>.Instance.Process(path);
        }
        if (BattleEvent.OnBattleFieldLoaded != null)
        {
            BattleEvent.OnBattleFieldLoaded();
        }
        ViewManager.GetInstance().Destroy<LoadingPanel>();
        Singleton<BattleFieldCamera>.Instance.Init();
        Singleton<BattleFieldCamera>.Instance.Cruise();
        PromptSprites.mainCamera = Singleton<BattleFieldCamera>.Instance.MainCamera;
        Singleton<HeadController>.Instance.Init(Singleton<BattleFieldCamera>.Instance.MainCamera);
    }

    void OnPerformSkillUI(int armyId, int skillId)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        if (army.retreat)
        {
            return;
        }
        bool blueSide = Singleton<ArmyMgr>.Instance.Get(armyId).side == Army.Side.Blue;
        if (blueSide)
        {
            if (Singleton<Settings>.Instance.IsSkillOn())
            {
                if (!mDebug)
                {
                    mECLeftArmyAction.StartCoroutine(performSkill(true, armyId, skillId));
                }
            }
            else
            {
                mECLeftArmyAction.StartCoroutine(performSkillWithoutUI(true, armyId, skillId));
            }
        }
        else
        {
            if (Singleton<Settings>.Instance.IsSkillOn())
            {
                if (!mDebug)
                {
                    mECRightArmyAction.StartCoroutine(performSkill(false, armyId, skillId));
                }
            }
            else
            {
                mECRightArmyAction.StartCoroutine(performSkillWithoutUI(false, armyId, skillId));
            }
        }
    }

    void OnPerformSkillResult(int id, int act, int hpChanged, bool isSkill)
    {
        Army targetArmy = Singleton<ArmyMgr>.Instance.Get(id);
        if (targetArmy.retreat)
        {
            return;
        }
        if (hpChanged < 0 && mDicBanner.ContainsKey(id))
        {
            GameObject banner = mDicBanner[id];
            banner.transform.localScale = Vector3.one;
            StartCoroutine(Utils.ScalePingpong(banner, 2, TICK_DURATION, 1.0f, STATUS_PLAY_INTERVAL, 0.9f));
        }
        GameObject goTemp = new GameObject();
        goTemp.layer = LayerMask.NameToLayer("TITAN_UI");
        goTemp.transform.parent = m_prompts.transform;
        goTemp.transform.localPosition = Vector3.zero;
        goTemp.transform.localRotation = Quaternion.identity;
        goTemp.transform.localScale = Vector3.one;
        Singleton<PromptSpritesMgr>.Instance.Add(goTemp);
        string str = Mathf.Abs(hpChanged).ToString();
        switch (act)
        {
            case 0:
                if (hpChanged != 0)
                {
                    bool hpincr = hpChanged > 0;
                    PromptHitSprites promptHitSprites = goTemp.AddComponent<PromptHitSprites>();
                    bool blueSide = (targetArmy.side == Army.Side.Blue);
                    promptHitSprites.Init(str, id, blueSide, false, isSkill, hpincr);
                }
                break;
            case 1:
                if (hpChanged != 0)
                {
                    PromptHitSprites promptHitSprites = goTemp.AddComponent<PromptHitSprites>();
                    bool blueSide = (targetArmy.side == Army.Side.Blue);
                    promptHitSprites.Init(str, id, blueSide, true, isSkill, false);
                }
                break;
            case 2:
                PromptMissSprites promptMissSprites = goTemp.AddComponent<PromptMissSprites>();
                promptMissSprites.Init(id);
                break;
        }
    }

    void OnSkillAnimEnd(int id)
    {
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.GetHero(id).name == Utils.GetString(TXT_NANHUA_NAME) && (!mNanhuaSkill))
        {
            Army targetArmy = Singleton<ArmyMgr>.Instance.Get(id);
            if (targetArmy.retreat)
            {
                return;
            }
            mNanhuaSkill = true;
            StartCoroutine(nanhuaScenario());
        }
    }

    IEnumerator nanhuaScenario()
    {
        yield return new WaitForSeconds(3.5f);
        while (mRetreating || mBackuping || mStrateging || mSkilling)
        {
            yield return true;
        }
        mPlayingScenario = true;
        ScenarioEvent.OnScenarioEnd = OnNanhuaScenarioEnd;
        bigPause(true);
        SetShowMainUI(false);
        Singleton<ScenarioMgr>.Instance.PlayScenario(103, null);
        yield return 0;
    }

    void OnNanhuaScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
        SetShowMainUI(true);
        Singleton<BattleMgr>.Instance.IsDemoMove = true;
        fillDemoMove();
    }

    void fillDemoMove()
    {
        m_demo_mask.SetActive(false);
        m_move_demo.SetActive(true);
        int zhangfeiId = 0, nanhuaId = 0;
        foreach (var it in Singleton<BattleMgr>.Instance.BlueSide.listHero)
        {
            if (it.name == Utils.GetString(TXT_ZHANGFEI_NAME))
            {
                zhangfeiId = it.id;
                break;
            }
        }
        foreach (var it in Singleton<BattleMgr>.Instance.RedSide.listHero)
        {
            if (it.name == Utils.GetString(TXT_NANHUA_NAME))
            {
                nanhuaId = it.id;
                break;
            }
        }
        Vector3 zhangfeiPos = Singleton<ArmyMgr>.Instance.Get(zhangfeiId).position;
        Vector3 nanhuaPos = Singleton<ArmyMgr>.Instance.Get(nanhuaId).position;
        Vector3 zhangfeiScreenPos = Singleton<BattleFieldCamera>.Instance.MainCamera.WorldToScreenPoint(zhangfeiPos);
        zhangfeiScreenPos = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(zhangfeiScreenPos);
        Vector3 nanhuaScreenPos = Singleton<BattleFieldCamera>.Instance.MainCamera.WorldToScreenPoint(nanhuaPos);
        nanhuaScreenPos = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(nanhuaScreenPos);
        m_zhangfei_frame.transform.position = zhangfeiScreenPos;
        m_nanhua_frame.transform.position = nanhuaScreenPos;
        TweenPosition tp = m_hand.GetComponent<TweenPosition>();
        tp.from = m_zhangfei_frame.transform.localPosition;
        tp.to = m_nanhua_frame.transform.localPosition;
    }

    void showHole(int holeId)
    {
        if (holeId <= 0)
            m_hole.gameObject.SetActive(false);
        else
        {
            m_hole.gameObject.SetActive(true);
            SetHole(m_hole, holeId);
        }
    }

    void OnAddEffectStatus(int id, int statusId)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        if (army.retreat)
        {
            return;
        }
        if (!mDicStatusPlayList.ContainsKey(id))
        {
            mDicStatusPlayList[id] = new List<int>();
        }
        if (!mDicStatusLastPlayTime.ContainsKey(id))
        {
            mDicStatusLastPlayTime[id] = -STATUS_PLAY_INTERVAL;
        }
        mDicStatusPlayList[id].Add(statusId);
        cfg.SkillBuff skillBuff = cfg.SkillBuff.Get(statusId);
        float time = Time.time;
        switch (skillBuff.type)
        {
            case 0:
                if (time - mLastPosBuffTime > 0.2f)
                {
                    Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.Skillbuff);
                    mLastPosBuffTime = time;
                }
                break;
            case 1:
                if (time - mLastNegBuffTime > 0.2f)
                {
                    Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SkillDebuff);
                    mLastNegBuffTime = time;
                }
                break;
            case 3:
                if (time - mLastNegStatusTime > 0.2f)
                {
                    Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.BadState);
                    mLastNegStatusTime = time;
                }
                break;
            default:
                break;
        }
    }

    void playStatus(int id, int statusId)
    {
        GameObject goTemp = new GameObject();
        goTemp.layer = LayerMask.NameToLayer("TITAN_UI");
        goTemp.transform.parent = m_prompts.transform;
        goTemp.transform.localPosition = Vector3.zero;
        goTemp.transform.localRotation = Quaternion.identity;
        goTemp.transform.localScale = Vector3.one;
        Singleton<PromptSpritesMgr>.Instance.Add(goTemp);
        cfg.SkillBuff skillBuff = cfg.SkillBuff.Get(statusId);
        switch (skillBuff.type)
        {
            case 0:
            case 1:
                PromptBuffSprites promptBuffSprites = goTemp.AddComponent<PromptBuffSprites>();
                promptBuffSprites.Init(id, statusId);
                break;
            case 2:
            case 3:
                PromptStatusSprites promptStatusSprites = goTemp.AddComponent<PromptStatusSprites>();
                promptStatusSprites.Init(id, statusId);
                break;
            default:
                break;
        }
    }

    void OnArmyTargetDisplay(int id)
    {
        if (mCurTargetBanner)
        {
            mCurTargetBanner.transform.localScale = Vector3.one;
        }
        if (!mDicBanner.ContainsKey(id))
        {
            return;
        }
        mCurTargetBanner = mDicBanner[id];
        mCurTargetBanner.transform.localScale = Vector3.one * 1.2f;
    }

    void OnArmyHpChanged(int id, int hpChange, int realHpChange)
    {
        Army targetArmy = Singleton<ArmyMgr>.Instance.Get(id);
        int hp = targetArmy.hp;
        Utils.Clamp<int>(ref hp, 0, targetArmy.hpMax);
        if (mDicBanner.ContainsKey(id))
        {
            GameObject bannerGO = mDicBanner[id];
            SetProgressBar(bannerGO.GetComponent<GBattleBanner>().pgsb_hp, (float)hp / targetArmy.hpMax);
        }
        if (mDicBattleSkillGrid.ContainsKey(id))
        {
            GBattleSkillGrid gBattleSkillGrid = mDicBattleSkillGrid[id];
            SetProgressBar(gBattleSkillGrid.pgsb_hp, (float)hp / targetArmy.hpMax);
        }
    }

    void OnClickDebugExit(GameObject go)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            Singleton<AudioMgr>.Instance.PlayClickButton();
            Singleton<battlelogic.Battle>.Instance.DebugExit();
        }
    }

    void OnClickExit(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
        Singleton<battlelogic.Battle>.Instance.Exit();
        Singleton<BattleMgr>.Instance.Exit();
    }

    void OnClickPause(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        SetShowMainUI(false);
        mBigPause = true;
        bigPause(mBigPause);
        mPauseHiding = false;
        m_pause.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_pause));
    }

    void OnClickResume(GameObject go)
    {
        if (mPauseHiding)
        {
            return;
        }
        Singleton<AudioMgr>.Instance.PlayClickButton();
        StartCoroutine(pauseHideAnim());
    }

    IEnumerator pauseHideAnim()
    {
        mPauseHiding = true;
        yield return StartCoroutine(Utils.HidePopupWindow(m_pause));
        SetShowMainUI(true);
        mBigPause = false;
        bigPause(mBigPause);
        m_pause.transform.localScale = Vector3.one;
    }

    void OnClickSound(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        bool soundOn = Singleton<Settings>.Instance.IsSoundOn();
        soundOn = !soundOn;
        Singleton<Settings>.Instance.SetSoundOn(soundOn);
        m_sound_on.SetActive(soundOn);
        m_sound_off.SetActive(!soundOn);
        Singleton<Settings>.Instance.SaveSettings();
    }

    void OnClickSkillSetting(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        bool skillOn = Singleton<Settings>.Instance.IsSkillOn();
        skillOn = !skillOn;
        Singleton<Settings>.Instance.SetSkillOn(skillOn);
        m_skill_on.SetActive(skillOn);
        m_skill_off.SetActive(!skillOn);
        Singleton<Settings>.Instance.SaveSettings();
    }

    void OnClickMusic(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        bool musicOn = Singleton<Settings>.Instance.IsMusicOn();
        musicOn = !musicOn;
        Singleton<Settings>.Instance.SetMusicOn(musicOn);
        m_music_on.SetActive(musicOn);
        m_music_off.SetActive(!musicOn);
        Singleton<Settings>.Instance.SaveSettings();
    }

    void OnPressArmy(bool pressed)
    {
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove)
        {
            return;
        }
        m_move_demo.SetActive(false);
        if (Singleton<BattleMgr>.Instance.IsDemoBattle())
        {
            m_demo_mask.SetActive(true);
        }
        if (mBigPause)
        {
            return;
        }
        mCurrentPressBlueArmyStatus = pressed;
        if (mSkilling)
        {
            return;
        }
        bigPause(pressed);
    }

    void pause(bool pause)
    {
        mPause = pause;
        if (pause)
        {
            Singleton<PromptSpritesMgr>.Instance.Clear();
            Singleton<ArmyMgr>.Instance.Pause(true);
            Singleton<BattleMgr>.Instance.Pause(true);
            Singleton<ArrowRenderer>.Instance.Pause(true);
            Singleton<battlelogic.Battle>.Instance.Pause();
            if (Singleton<BattleMgr>.Instance.MainActionManager != null)
            {
                Singleton<BattleMgr>.Instance.MainActionManager.Pause(true);
            }
            Singleton<BattleFieldCamera>.Instance.PauseAutoMove(true);
            Singleton<BattleFieldCamera>.Instance.EnablePinch(false);
        }
        else
        {
            Singleton<ArmyMgr>.Instance.Pause(false);
            Singleton<BattleMgr>.Instance.Pause(false);
            Singleton<ArrowRenderer>.Instance.Pause(false);
            Singleton<battlelogic.Battle>.Instance.Resume();
            if (Singleton<BattleMgr>.Instance.MainActionManager != null)
            {
                Singleton<BattleMgr>.Instance.MainActionManager.Pause(false);
            }
            Singleton<BattleFieldCamera>.Instance.PauseAutoMove(false);
            Singleton<BattleFieldCamera>.Instance.EnablePinch(true);
        }
    }

    void bigPause(bool pause)
    {
        this.pause(pause);
        if (Singleton<BattleMgr>.Instance.ViceActionManager != null)
        {
            Singleton<BattleMgr>.Instance.ViceActionManager.Pause(pause);
        }
    }

    void OnReceiveBattleResult()
    {
        Hide();
        Utils.StartConroutine(battleFinished());
    }

    IEnumerator battleFinished()
    {
        afterBattle();
        while (mPlayingScenario)
        {
            yield return true;
        }
        ViewManager.GetInstance().ShowModalView<BattleResultPanel>();
    }

    void OnCreateBackupArmy(int armyId)
    {
        mListBannerSequence.Add(armyId);
        Singleton<HeadController>.Instance.AddArmy(armyId);
        Singleton<SpearPathRenderer>.Instance.AddPointLine(armyId);
        fillBanner(armyId, true);
        bool blueSide = Singleton<ArmyMgr>.Instance.Get(armyId).side == Army.Side.Blue;
        if (blueSide)
        {
            if (!mDebug)
            {
                mECLeftArmyAction.StartCoroutine(backupShowUp(true, armyId));
            }
        }
        else
        {
            if (!mDebug)
            {
                mECRightArmyAction.StartCoroutine(backupShowUp(false, armyId));
            }
        }
    }

    IEnumerator backupShowUp(bool blueSide, int id)
    {
        while (mRetreating || mBackuping || mStrateging || mSkilling || mPlayingScenario)
        {
            yield return true;
        }
        yield return true;
        mSkipAnim = false;
        mBackuping = true;
        m_backup_self.gameObject.SetActive(false);
        m_backup_enemy.gameObject.SetActive(false);
        battle.msg.Hero hero = blueSide ? Singleton<BattleMgr>.Instance.BlueSide.GetHero(id) : Singleton<BattleMgr>.Instance.RedSide.GetHero(id);
        // The masked, paused screen shows the backup card with the hero's name and picture while
        // the army itself is hidden until the effect reveals it.
        m_mask.SetActive(true);
        pause(true);
        GBattleBackup gBattleBackup = blueSide ? m_backup_self : m_backup_enemy;
        SetLabelText(gBattleBackup.txt_card_name, hero.name);
        cfg.HeroModelCfg modelCfg = null;
        int backupVoiceId = 0;
        if (hero.type == 0)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.typeId);
            modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            backupVoiceId = heroCfg.backupVoiceId;
        }
        else if (hero.type == 1)
        {
            cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(hero.typeId);
            modelCfg = cfg.HeroModelCfg.Get(npcCfg.modelId);
            backupVoiceId = npcCfg.backupVoiceId;
        }
        SetImagePath(gBattleBackup.m_card_pic, modelCfg.card, false);
        GameObject cardParent = gBattleBackup.m_card_pic.transform.parent.gameObject;
        // The first Flip argument is true for a blue card that does not face left or a red card
        // that does.
        if (blueSide)
        {
            if (modelCfg.isCardFaceLeft)
            {
                Utils.Flip(cardParent, false, true);
            }
            else
            {
                Utils.Flip(cardParent, true, true);
            }
        }
        else
        {
            if (modelCfg.isCardFaceLeft)
            {
                Utils.Flip(cardParent, true, true);
            }
            else
            {
                Utils.Flip(cardParent, false, true);
            }
        }
        SetShowMainUI(false);
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        army.visible = false;
        gBattleBackup.gameObject.SetActive(true);
        gBattleBackup.gameObject.transform.localPosition = Vector3.zero;
        gBattleBackup.m_backup_text.SetActive(false);
        // The camera focuses slightly to the side of the army so the card does not cover it.
        Vector3 offset = new Vector3(blueSide ? -FOCUS_OFFSET : FOCUS_OFFSET, 0, 0);
        Singleton<BattleFieldCamera>.Instance.FocusAt(Singleton<ArmyMgr>.Instance.Get(id).position + offset);
        Singleton<ArmyMgr>.Instance.HighlightArmy(id);
        yield return new WaitForSeconds(FOCUS_WAIT_TIME);
        Army.ShowBackupEffect(army.position, true);
        // About 0.4 s of effect with the army hidden, then 0.1 s after it appears; a skip hides
        // the card but these waits still run.
        for (int i = 0; i < 4; i++)
        {
            if (mSkipAnim && gBattleBackup.gameObject.activeSelf)
            {
                gBattleBackup.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        army.visible = true;
        for (int i = 0; i < 1; i++)
        {
            if (mSkipAnim && gBattleBackup.gameObject.activeSelf)
            {
                gBattleBackup.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        gBattleBackup.m_backup_text.SetActive(true);
        StartCoroutine(Utils.CastGameObject(gBattleBackup.m_backup_text, 4, 0.3f, 0.2f));
        // From here a skip cuts the remaining waits short instead of hiding the card.
        for (int i = 0; i < 2; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.HelpAppear);
        // A copy of the backup text fades, grows to 1.5 times its size and fades out, and it is
        // destroyed after the following waits.
        GameObject backup_text = Instantiate(gBattleBackup.m_backup_text) as GameObject;
        backup_text.transform.parent = gBattleBackup.m_backup_text.transform.parent;
        backup_text.transform.localPosition = Vector3.zero;
        backup_text.transform.localRotation = Quaternion.identity;
        backup_text.transform.localScale = Vector3.one;
        foreach (Transform child in backup_text.transform)
        {
            TweenAlphaEx.Begin(child.gameObject, 0, 1, 1);
            TweenScale.Begin(child.gameObject, 0.3f, Vector3.one * 1.5f);
            TweenAlphaEx.Begin(child.gameObject, 0.3f, 1, 0);
        }
        StartCoroutine(Utils.Vibration(gBattleBackup.m_backup_text, TICK_DURATION, 10, 10, 0));
        for (int i = 0; i < 5; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        Object.DestroyImmediate(backup_text);
        Singleton<AudioMgr>.Instance.PlayAudio(backupVoiceId);
        // The card springs off-screen toward its own side: blue to the left, red to the right, one
        // screen width away.
        SpringPosition.Begin(gBattleBackup.gameObject, new Vector3((blueSide ? -1 : 1) * Screen.width, 0, 0), 15);
        yield return new WaitForSeconds(0.3f);
        // The card picture is cleared and the SpringPosition removed once the card is hidden, so
        // each arrival starts from a clean card.
        SetImagePath(gBattleBackup.m_card_pic, string.Empty, false);
        gBattleBackup.gameObject.SetActive(false);
        Object.DestroyImmediate(gBattleBackup.gameObject.GetComponent<SpringPosition>());
        Singleton<BattleFieldCamera>.Instance.ReleaseFocus();
        Singleton<ArmyMgr>.Instance.ReleaseHighlight();
        Army.ShowBackupEffect(army.position, false);
        yield return new WaitForSeconds(FOCUS_WAIT_TIME);
        // The battle resumes before OnCreateBackupArmyEnd is raised; the UI returns one frame
        // later and mBackuping is cleared last.
        pause(false);
        if (BattleEvent.OnCreateBackupArmyEnd != null)
        {
            BattleEvent.OnCreateBackupArmyEnd();
        }
        yield return true;
        SetShowMainUI(true);
        m_mask.SetActive(false);
        mBackuping = false;
        // In a demo battle, the backup named by TXT_CAOCAO_NAME plays scenario 104 under bigPause,
        // and this coroutine waits for the scenario to end before resuming.
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.GetHero(id).name == Utils.GetString(TXT_CAOCAO_NAME))
        {
            mPlayingScenario = true;
            ScenarioEvent.OnScenarioEnd = OnCaocaoBackupScenarioEnd;
            bigPause(true);
            SetShowMainUI(false);
            Singleton<ScenarioMgr>.Instance.PlayScenario(104, null);
            while (mPlayingScenario)
            {
                yield return true;
            }
            SetShowMainUI(true);
            bigPause(false);
        }
    }

    void OnCaocaoBackupScenarioEnd()
    {
        mPlayingScenario = false;
    }

    void OnLiubeiRetreatScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
    }

    void adjustHeadPosition(int id, GameObject go)
    {
        Vector3 pos = go.transform.localPosition;
        if (pos.y > Screen.height * 0.5f - HEAD_TOP_EDGE)
        {
            pos.y = Screen.height * 0.5f - HEAD_TOP_EDGE;
        }
        if (pos.y < -Screen.height * 0.5f + HEAD_BOTTOM_EDGE)
        {
            pos.y = -Screen.height * 0.5f + HEAD_BOTTOM_EDGE;
        }
        if (pos.x < -Screen.width * 0.5f + HEAD_LEFT_RIGHT_EDGE)
        {
            pos.x = -Screen.width * 0.5f + HEAD_LEFT_RIGHT_EDGE;
        }
        if (pos.x > Screen.width * 0.5f - HEAD_LEFT_RIGHT_EDGE)
        {
            pos.x = Screen.width * 0.5f - HEAD_LEFT_RIGHT_EDGE;
        }
        go.transform.localPosition = pos;
        if (BattleEvent.OnHeadRealScreenPositionChanged != null)
        {
            BattleEvent.OnHeadRealScreenPositionChanged(id, go.transform.position);
        }
    }

    void sortBanners()
    {
        if (mListBannerSequence.Count <= 1)
        {
            return;
        }
        mListBannerSequence.Sort(new BannerDepthCompare());
        int depth = -mListBannerSequence.Count;
        for (int index = 0; index < mListBannerSequence.Count; index++)
        {
            int id = mListBannerSequence[index];
            GameObject go = mDicBanner[id];
            go.GetComponent<UIPanel>().depth = (depth + index) * DEPTH_INTERVAL;
        }
    }

    void OnBattleFieldCameraPositionChanged()
    {
        foreach (var kvp in mDicBanner)
        {
            if (kvp.Value.activeSelf && BattleEvent.OnHeadRealScreenPositionChanged != null)
            {
                BattleEvent.OnHeadRealScreenPositionChanged(kvp.Key, kvp.Value.transform.position);
            }
        }
    }

    void OnArmyRetreat(int id)
    {
        mDicStatusLastPlayTime.Remove(id);
        mDicStatusPlayList.Remove(id);
        if (mDicBanner.ContainsKey(id))
        {
            mDicBanner[id].SetActive(false);
        }
        if (mDicBattleSkillGrid.ContainsKey(id))
        {
            GBattleSkillGrid gBattleSkillGrid = mDicBattleSkillGrid[id];
            SetProgressBar(gBattleSkillGrid.pgsb_hp, 0);
            gBattleSkillGrid.m_cool.GetComponent<UISprite>().fillAmount = 1.0f;
            gBattleSkillGrid.m_dead_mask.SetActive(true);
            gBattleSkillGrid.m_effect_can_perform.SetActive(false);
        }
        mListBannerSequence.Remove(id);
        retreat(id);
        if (BattleEvent.OnArmyDieEnd != null)
        {
            BattleEvent.OnArmyDieEnd();
        }
        mDicSkillCoolBegin.Remove(id);
        mDicSkillCoolEnd.Remove(id);
        mDicBattleSkillGrid.Remove(id);
    }

    private void retreat(int id)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(id);
        bool blueSide = army.side == Army.Side.Blue;
        battle.msg.Hero hero = blueSide ? Singleton<BattleMgr>.Instance.BlueSide.GetHero(id) : Singleton<BattleMgr>.Instance.RedSide.GetHero(id);
        int voiceId = 0;
        if (hero.type == 0)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.typeId);
            voiceId = heroCfg.retreatVoiceId;
        }
        else if (hero.type == 1)
        {
            cfg.NpcCfg heroCfg = cfg.NpcCfg.Get(hero.typeId);
            voiceId = heroCfg.retreatVoiceId;
        }
        Singleton<AudioMgr>.Instance.PlayAudio(voiceId);
        StartCoroutine(retreatEffect(blueSide, army.position));
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.GetHero(id).name == Utils.GetString(TXT_LIUBEI_NAME))
        {
            StartCoroutine(liubeiRetreat());
        }
    }

    IEnumerator liubeiRetreat()
    {
        mPlayingScenario = true;
        ScenarioEvent.OnScenarioEnd = OnLiubeiRetreatScenarioEnd;
        bigPause(true);
        SetShowMainUI(false);
        Singleton<ScenarioMgr>.Instance.PlayScenario(106, null);
        while (mPlayingScenario)
        {
            yield return true;
        }
        bigPause(false);
        SetShowMainUI(true);
    }

    IEnumerator retreatEffect(bool blueSide, Vector3 pos)
    {
        GameObject effect = Army.GetRetreatEffect(blueSide);
        effect = Instantiate(effect, pos, Quaternion.identity) as GameObject;
        effect.SetActive(true);
        mListTempEffect.Add(effect);
        yield return new WaitForSeconds(2.2f);
        effect.SetActive(false);
        Object.DestroyImmediate(effect);
    }

    void OnZhangjiaoScenarioEnd()
    {
        ScenarioEvent.OnScenarioEnd = null;
        mPlayingScenario = false;
    }

    void OnClickSkip(GameObject go)
    {
        mSkipAnim = true;
    }

    IEnumerator performSkill(bool blueSide, int id, int skillId)
    {
        while (mRetreating || mBackuping || mStrateging || mSkilling || mPlayingScenario)
        {
            yield return true;
        }
        mSkipAnim = false;
        // In a demo battle the TXT_ZHANGJIAO_NAME hero's first cast plays scenario 102 and its
        // second plays 105, each under bigPause; later casts go straight to the card.
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.GetHero(id).name == Utils.GetString(TXT_ZHANGJIAO_NAME))
        {
            if (!mZhangjiaoFirstSkill || !mZhangjiaoSecondSkill)
            {
                mPlayingScenario = true;
                ScenarioEvent.OnScenarioEnd = OnZhangjiaoScenarioEnd;
                bigPause(true);
                SetShowMainUI(false);
                if (!mZhangjiaoFirstSkill)
                {
                    Singleton<ScenarioMgr>.Instance.PlayScenario(102, null);
                    mZhangjiaoFirstSkill = true;
                }
                else
                    if (!mZhangjiaoSecondSkill)
                    {
                        Singleton<ScenarioMgr>.Instance.PlayScenario(105, null);
                        mZhangjiaoSecondSkill = true;
                    }
                while (mPlayingScenario)
                {
                    yield return true;
                }
                bigPause(false);
                SetShowMainUI(true);
            }
        }
        // The pre-effect flag is cleared here so a signal from an earlier skill does not end this
        // one's wait.
        mSkillPreEffectFinished = false;
        mSkilling = true;
        m_skill_enemy.gameObject.SetActive(false);
        m_skill_self.gameObject.SetActive(false);
        battle.msg.Hero hero = blueSide ? Singleton<BattleMgr>.Instance.BlueSide.GetHero(id) : Singleton<BattleMgr>.Instance.RedSide.GetHero(id);
        m_mask.SetActive(true);
        pause(true);
        GBattleSkill gBattleSkill = blueSide ? m_skill_self : m_skill_enemy;
        gBattleSkill.m_card_pic.GetComponent<UIImage>().color = Color.white;
        SetLabelText(gBattleSkill.txt_card_name, hero.name);
        cfg.HeroModelCfg modelCfg = null;
        int skillVoiceId = 0;
        if (hero.type == 0)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.typeId);
            modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            skillVoiceId = heroCfg.skillVoiceId;
        }
        else if (hero.type == 1)
        {
            cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(hero.typeId);
            modelCfg = cfg.HeroModelCfg.Get(npcCfg.modelId);
            skillVoiceId = npcCfg.skillVoiceId;
        }
        SetImagePath(gBattleSkill.m_card_pic, modelCfg.card, false);
        GameObject cardParent = gBattleSkill.m_card_pic.transform.parent.gameObject;
        if (blueSide)
        {
            if (modelCfg.isCardFaceLeft)
            {
                Utils.Flip(cardParent, false, true);
            }
            else
            {
                Utils.Flip(cardParent, true, true);
            }
        }
        else
        {
            if (modelCfg.isCardFaceLeft)
            {
                Utils.Flip(cardParent, true, true);
            }
            else
            {
                Utils.Flip(cardParent, false, true);
            }
        }
        SetShowMainUI(false);
        gBattleSkill.gameObject.SetActive(true);
        gBattleSkill.gameObject.transform.localPosition = Vector3.zero;
        gBattleSkill.m_skill_name_2Obj.SetActive(false);
        gBattleSkill.m_skill_name_3Obj.SetActive(false);
        gBattleSkill.m_skill_name_4Obj.SetActive(false);
        gBattleSkill.m_ink.SetActive(false);
        cfg.ActiveSkillCfg skillCfg = cfg.ActiveSkillCfg.Get(skillId);
        string skillName = skillCfg.name;
        int skillNameLen = skillName.Length;
        GameObject[] skill_name_x = null;
        GameObject skill_name_xObj = null;
        // A skill name of 2, 3 or 4 characters uses the label set of that size, one character per
        // label; any other length uses the 2-label set and shows the first two characters.
        if (skillNameLen == 2)
        {
            skill_name_x = gBattleSkill.m_skill_name_2;
            skill_name_xObj = gBattleSkill.m_skill_name_2Obj;
        }
        else
            if (skillNameLen == 3)
            {
                skill_name_x = gBattleSkill.m_skill_name_3;
                skill_name_xObj = gBattleSkill.m_skill_name_3Obj;
            }
            else
                if (skillNameLen == 4)
                {
                    skill_name_x = gBattleSkill.m_skill_name_4;
                    skill_name_xObj = gBattleSkill.m_skill_name_4Obj;
                }
                else
                {
                    skill_name_x = gBattleSkill.m_skill_name_2;
                    skill_name_xObj = gBattleSkill.m_skill_name_2Obj;
                }
        for (int i = 0; i < skill_name_x.Length; i++)
        {
            SetLabelText(skill_name_x[i], skillName.Substring(i, 1));
        }
        Vector3 offset = new Vector3(blueSide ? -FOCUS_OFFSET : FOCUS_OFFSET, 0, 0);
        Singleton<BattleFieldCamera>.Instance.FocusAt(Singleton<ArmyMgr>.Instance.Get(hero.id).position + offset);
        Singleton<ArmyMgr>.Instance.HighlightArmy(hero.id);
        // Timeline after the focus wait: ink and name fade in, then about 0.2 s, 0.3 s, 0.3 s and
        // 0.3 s steps for the text burst, ink, fade-out and slide; each step is cut short by a
        // skip.
        yield return new WaitForSeconds(FOCUS_WAIT_TIME);
        Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SkillBG);
        TweenAlphaEx.Begin(gBattleSkill.m_ink, 0, 1, 1);
        skill_name_xObj.SetActive(true);
        foreach (var go in skill_name_x)
        {
            TweenAlphaEx.Begin(go, 0, 1, 1);
        }
        StartCoroutine(Utils.CastGameObject(gBattleSkill.m_skill_text, 4, 0.3f, 0.2f));
        for (int i = 0; i < 2; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        // A copy of the name labels grows and fades as a burst, and it is destroyed before the
        // card slides out.
        GameObject skill_text = Instantiate(skill_name_xObj) as GameObject;
        skill_text.transform.parent = skill_name_xObj.transform.parent;
        skill_text.transform.localPosition = Vector3.zero;
        skill_text.transform.localRotation = Quaternion.identity;
        skill_text.transform.localScale = Vector3.one;
        foreach (Transform child in skill_text.transform)
        {
            TweenAlphaEx.Begin(child.gameObject, 0, 1, 1);
            TweenScale.Begin(child.gameObject, 0.3f, Vector3.one * 1.5f);
            TweenAlphaEx.Begin(child.gameObject, 0.3f, 1, 0);
        }
        gBattleSkill.m_ink.SetActive(true);
        TweenAlphaEx.Begin(gBattleSkill.m_ink, TICK_DURATION, 0, 1);
        StartCoroutine(Utils.Vibration(gBattleSkill.gameObject, TICK_DURATION, 10, 10, 0));
        for (int i = 0; i < 3; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        TweenAlphaEx.Begin(gBattleSkill.m_ink, 0.2f, 1, 0);
        foreach (var go in skill_name_x)
        {
            TweenAlphaEx.Begin(go, 0.2f, 1, 0);
        }
        for (int i = 0; i < 3; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        Singleton<AudioMgr>.Instance.PlayAudio(skillVoiceId);
        Object.DestroyImmediate(skill_text);
        SpringPosition.Begin(gBattleSkill.gameObject, new Vector3((blueSide ? -1 : 1) * Screen.width, 0, 0), 15);
        for (int i = 0; i < 3; i++)
        {
            if (mSkipAnim)
            {
                break;
            }
            yield return new WaitForSeconds(TICK_DURATION);
        }
        SetImagePath(gBattleSkill.m_card_pic, string.Empty, false);
        gBattleSkill.gameObject.SetActive(false);
        // OnPerformSkillUIEnd is raised once the card is hidden; the battle stays paused until the
        // pre-effect signal arrives and 1.6 s more have passed.
        if (BattleEvent.OnPerformSkillUIEnd != null)
        {
            BattleEvent.OnPerformSkillUIEnd();
        }
        yield return new WaitForSeconds(FOCUS_WAIT_TIME);
        Object.DestroyImmediate(gBattleSkill.gameObject.GetComponent<SpringPosition>());
        Object.DestroyImmediate(gBattleSkill.m_ink.GetComponent<TweenAlphaEx>());
        Singleton<BattleFieldCamera>.Instance.ReleaseFocus();
        Singleton<ArmyMgr>.Instance.ReleaseHighlight();
        // The flag is polled every TICK_DURATION, so the resume can come up to one step after the
        // signal.
        while (!mSkillPreEffectFinished)
        {
            yield return new WaitForSeconds(TICK_DURATION);
        }
        yield return new WaitForSeconds(1.6f);
        pause(false);
        SetShowMainUI(true);
        mSkilling = false;
        mSkillPreEffectFinished = false;
        m_mask.SetActive(false);
        if (BattleEvent.OnPerformSkillEnd != null)
        {
            BattleEvent.OnPerformSkillEnd();
        }
    }

    IEnumerator performSkillWithoutUI(bool blueSide, int id, int skillId)
    {
        while (mRetreating || mBackuping || mStrateging || mSkilling || mPlayingScenario)
        {
            yield return true;
        }
        mSkillPreEffectFinished = false;
        mSkilling = true;
        battle.msg.Hero hero = blueSide ? Singleton<BattleMgr>.Instance.BlueSide.GetHero(id) : Singleton<BattleMgr>.Instance.RedSide.GetHero(id);
        pause(true);
        int skillVoiceId = 0;
        if (hero.type == 0)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.typeId);
            skillVoiceId = heroCfg.skillVoiceId;
        }
        else if (hero.type == 1)
        {
            cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(hero.typeId);
            skillVoiceId = npcCfg.skillVoiceId;
        }
        Singleton<ArmyMgr>.Instance.HighlightArmy(hero.id);
        yield return true;
        Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SkillBG);
        Singleton<AudioMgr>.Instance.PlayAudio(skillVoiceId);
        if (BattleEvent.OnPerformSkillUIEnd != null)
        {
            BattleEvent.OnPerformSkillUIEnd();
        }
        yield return new WaitForSeconds(0.8f);
        Singleton<ArmyMgr>.Instance.ReleaseHighlight();
        while (!mSkillPreEffectFinished)
        {
            yield return new WaitForSeconds(TICK_DURATION);
        }
        yield return new WaitForSeconds(1.6f);
        pause(false);
        // A press that arrived during the skill was only recorded, so a blue army still held when
        // the skill ends puts the battle back into bigPause.
        if (mCurrentPressBlueArmyStatus)
        {
            bigPause(true);
        }
        mSkilling = false;
        mSkillPreEffectFinished = false;
        m_mask.SetActive(false);
        if (BattleEvent.OnPerformSkillEnd != null)
        {
            BattleEvent.OnPerformSkillEnd();
        }
    }

    void OnSkillPreEffectFinishied()
    {
        mSkillPreEffectFinished = true;
    }

    void OnSkillCoolBegin(int armyId, float coolTime, float offsetTime)
    {
        SkillCoolBeginData data = new SkillCoolBeginData();
        data.begin = true;
        data.beginTime = Time.time - offsetTime;
        data.coolTime = coolTime;
        mDicSkillCoolBegin[armyId] = data;
        mDicSkillCoolEnd[armyId] = false;
    }

    void OnSkillCoolEnd(int armyId)
    {
        mDicSkillCoolBegin[armyId].begin = false;
        mDicSkillCoolEnd[armyId] = true;
    }

    void OnClickAuto(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (!Singleton<FunctionActivateMgr>.Instance.CheckAutoBattleLimit(true))
        {
            return;
        }
        bool auto = Singleton<BattleMgr>.Instance.IsAuto();
        auto = !auto;
        m_auto_cancel.SetActive(auto);
        m_auto_set.SetActive(!auto);
        Singleton<BattleMgr>.Instance.SetAuto(auto);
        if (Singleton<IntroductionMgr>.Instance.DisplayTuoGuan())
        {
            Singleton<IntroductionMgr>.Instance.FinishTuoGuanIntroduction();
            m_effect_tuoguan.SetActive(false);
        }
    }

    void SetShowMainUI(bool show)
    {
        m_main_ui.SetActive(show);
        if (show)
        {
            Singleton<SpearPathRenderer>.Instance.ShowPointLine();
        }
        else
        {
            Singleton<SpearPathRenderer>.Instance.HidePointLine();
        }
    }

    void beforeBattle()
    {
        int scenarioId;
        if (Singleton<ScenarioMgr>.Instance.IsTriggerScenario(1,
            new List<int>() { Singleton<BattleMgr>.Instance.BattleId },
            out scenarioId))
        {
            mPlayingScenario = true;
            ScenarioEvent.OnScenarioEnd = OnScenarioEnd;
            Singleton<ScenarioMgr>.Instance.PlayScenario(scenarioId, null);
        }
        if (Singleton<BattleMgr>.Instance.IsDemoBattle())
        {
            mPlayingScenario = true;
            ScenarioEvent.OnScenarioEnd = OnScenarioEnd;
            Singleton<ScenarioMgr>.Instance.PlayScenario(100, null);
        }
    }

    void afterBattle()
    {
        int scenarioId;
        if (Singleton<ScenarioMgr>.Instance.IsTriggerScenario(2,
            new List<int>() { Singleton<BattleMgr>.Instance.BattleId },
            out scenarioId))
        {
            mPlayingScenario = true;
            ScenarioEvent.OnScenarioEnd = OnScenarioEnd;
            Singleton<ScenarioMgr>.Instance.PlayScenario(scenarioId, null);
        }
    }

    void OnScenarioEnd()
    {
        mPlayingScenario = false;
        ScenarioEvent.OnScenarioEnd = null;
    }

    void OnClickSpeedUp(GameObject go)
    {
        if (mSpeedUpLevel == 0 && Singleton<RoleMgr>.Instance.Level < cfg.Consts.SPEED_UP_2_LIMIT_LEVEL)
        {
            AlertBox.Show(TXT_SPEED_UP_LIMIT_TIP, cfg.Consts.SPEED_UP_2_LIMIT_LEVEL, 2);
            mSpeedUpLevel = 0;
            speedUp();
            return;
        }
        if (mSpeedUpLevel == 1 && Singleton<RoleMgr>.Instance.Level < cfg.Consts.SPEED_UP_3_LIMIT_LEVEL)
        {
            AlertBox.Show(TXT_SPEED_UP_LIMIT_TIP, cfg.Consts.SPEED_UP_3_LIMIT_LEVEL, 3);
            mSpeedUpLevel = 0;
            speedUp();
            return;
        }
        mSpeedUpLevel = (mSpeedUpLevel + 1) % 3;
        speedUp();
        if (Singleton<RoleMgr>.Instance.Level >= cfg.Consts.SPEED_UP_2_LIMIT_LEVEL && Singleton<IntroductionMgr>.Instance.DisplayJiaSu())
        {
            Singleton<IntroductionMgr>.Instance.FinishJiaSuIntroduction();
            m_effect_jiasu.SetActive(false);
        }
    }

    void speedUp()
    {
        fillSpeedUp();
        Singleton<BattleMgr>.Instance.SpeedUp(mSpeedUpLevel);
        Singleton<Settings>.Instance.SetSpeedUpLevel(mSpeedUpLevel);
    }

    void fillSpeedUp()
    {
        switch (mSpeedUpLevel)
        {
            case 0:
                m_speed_1.SetActive(true);
                m_speed_2.SetActive(false);
                m_speed_3.SetActive(false);
                break;
            case 1:
                m_speed_1.SetActive(false);
                m_speed_2.SetActive(true);
                m_speed_3.SetActive(false);
                break;
            case 2:
                m_speed_1.SetActive(false);
                m_speed_2.SetActive(false);
                m_speed_3.SetActive(true);
                break;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_battle_start_effect = transform.Find("battle_start/m_battle_start_effect").gameObject;
        m_battle_start_effect_0 = transform.Find("battle_start/m_battle_start_effect/kaizhan/m_battle_start_effect").gameObject;
        m_mask = transform.Find("m_mask").gameObject;
        m_move_demo = transform.Find("m_move_demo").gameObject;
        m_hand = transform.Find("m_move_demo/m_hand").gameObject;
        m_zhangfei_frame = transform.Find("m_move_demo/m_zhangfei_frame").gameObject;
        m_nanhua_frame = transform.Find("m_move_demo/m_nanhua_frame").gameObject;
        m_hole = View.AddComponentIfNotExist<GHole>(transform.Find("m_hole").gameObject);
        m_demo_mask = transform.Find("m_demo_mask").gameObject;
        m_main_ui = transform.Find("m_main_ui").gameObject;
        m_banner = View.AddComponentIfNotExist<GBattleBanner>(transform.Find("m_main_ui/banners/m_banner").gameObject);
        btn_auto = transform.Find("m_main_ui/btn_auto").gameObject;
        m_auto_set = transform.Find("m_main_ui/btn_auto/m_auto_set").gameObject;
        m_auto_cancel = transform.Find("m_main_ui/btn_auto/m_auto_cancel").gameObject;
        m_effect_tuoguan = transform.Find("m_main_ui/btn_auto/m_effect_tuoguan").gameObject;
        btn_debug_exit = transform.Find("m_main_ui/btn_debug_exit").gameObject;
        m_speed_up = transform.Find("m_main_ui/m_speed_up").gameObject;
        m_effect_jiasu = transform.Find("m_main_ui/m_speed_up/m_effect_jiasu").gameObject;
        m_speed_1 = transform.Find("m_main_ui/m_speed_up/m_speed_1").gameObject;
        m_speed_2 = transform.Find("m_main_ui/m_speed_up/m_speed_2").gameObject;
        m_speed_3 = transform.Find("m_main_ui/m_speed_up/m_speed_3").gameObject;
        btn_pause = transform.Find("m_main_ui/btn_pause").gameObject;
        m_time_num_3_0 = transform.Find("m_main_ui/time/1_3/m_time_num_3_0").gameObject;
        m_time_num_3_1 = transform.Find("m_main_ui/time/1_3/m_time_num_3_1").gameObject;
        m_time_num_3_2 = transform.Find("m_main_ui/time/1_3/m_time_num_3_2").gameObject;
        m_time_num_2_0 = transform.Find("m_main_ui/time/1_3/m_time_num_2_0").gameObject;
        m_time_num_2_1 = transform.Find("m_main_ui/time/1_3/m_time_num_2_1").gameObject;
        m_skill_grids = transform.Find("m_main_ui/m_skill_grids").gameObject.GetComponent<UIGameObjectList>().objects;
        m_skill_gridsObj = transform.Find("m_main_ui/m_skill_grids").gameObject;
        grp_unite_1 = View.AddComponentIfNotExist<GBattleSkillGrid>(transform.Find("m_main_ui/m_skill_grids/grp_unite_1").gameObject);
        grp_unite_2 = View.AddComponentIfNotExist<GBattleSkillGrid>(transform.Find("m_main_ui/m_skill_grids/grp_unite_2").gameObject);
        grp_unite_3 = View.AddComponentIfNotExist<GBattleSkillGrid>(transform.Find("m_main_ui/m_skill_grids/grp_unite_3").gameObject);
        grp_unite_4 = View.AddComponentIfNotExist<GBattleSkillGrid>(transform.Find("m_main_ui/m_skill_grids/grp_unite_4").gameObject);
        m_backup_enemy = View.AddComponentIfNotExist<GBattleBackup>(transform.Find("backup/m_backup_enemy").gameObject);
        m_backup_self = View.AddComponentIfNotExist<GBattleBackup>(transform.Find("backup/m_backup_self").gameObject);
        m_prompts = transform.Find("m_prompts").gameObject;
        m_skill_enemy = View.AddComponentIfNotExist<GBattleSkill>(transform.Find("skill/m_skill_enemy").gameObject);
        m_skill_self = View.AddComponentIfNotExist<GBattleSkill>(transform.Find("skill/m_skill_self").gameObject);
        m_pause = transform.Find("m_pause").gameObject;
        btn_sound = transform.Find("m_pause/btn_sound").gameObject;
        m_sound_off = transform.Find("m_pause/btn_sound/m_sound_off").gameObject;
        m_sound_on = transform.Find("m_pause/btn_sound/m_sound_on").gameObject;
        btn_resume = transform.Find("m_pause/btn_resume").gameObject;
        btn_exit = transform.Find("m_pause/btn_exit").gameObject;
        btn_music = transform.Find("m_pause/btn_music").gameObject;
        m_music_off = transform.Find("m_pause/btn_music/m_music_off").gameObject;
        m_music_on = transform.Find("m_pause/btn_music/m_music_on").gameObject;
        btn_skill = transform.Find("m_pause/btn_skill").gameObject;
        m_skill_off = transform.Find("m_pause/btn_skill/m_skill_off").gameObject;
        m_skill_on = transform.Find("m_pause/btn_skill/m_skill_on").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
