/*
 * Turns the server's battle script into queued client actions, and manages battle entry, ticking
 * and exit. OnBattleScript dispatches each message by id. fightStart records both sides, with blue
 * holding the attackers when the local role attacks and the defenders otherwise. startTiming then
 * builds two action trees, and later events are appended to them through getSerialId. The main
 * tree has one serial queue per army under a parallel node, so armies play side by side while each
 * army's events stay in order; the vice tree holds active-skill playback, backups and the fight
 * end. Tick advances both trees but pauses only the main one, and fightEnd marks the per-army
 * queues and both roots as fully filled.
 */
using System.Collections.Generic;
using battle.msg;
using Share;
using UnityEngine;

//战斗逻辑
public class BattleMgr : Singleton<BattleMgr>
{
    #region 常量
    /// <summary>
    /// Minimum gap, in scaled Time.time seconds, between two updates in Tick, which allows at most
    /// about twenty updates per second of game time.
    /// </summary>
    private const float TICK_DURATION = 0.05f;
    #endregion

    #region 成员变量
    private int mStartTime;
    private bool mIsAttacker;
    private int mSceneId;
    private int mTotalTime;
    private readonly BattleSide mRedSide = new BattleSide();
    private readonly BattleSide mBlueSide = new BattleSide();
    private int mMainSerialId;//主串行根节点
    private int mViceSerialId;
    private int mMainParallelId;
    private int mViceParallelId;
    private float mLaskTickTime;
    /// <summary>
    /// Filled by startTiming and addBackup; every lookup uses the indexer, so an army id without an
    /// entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> mDicArmySerialAction = new Dictionary<int, int>();//守将对应的动作序列id
    /// <summary>
    /// Holds the id of the army whose skill is in progress, or 0 when there is none; performSkill
    /// sets it and a matching performSkillEnd resets it to 0.
    /// </summary>
    private int mCurPerformSkillArmyId = 0;
    private bool mPause;
    private ActionManager mMainActionMgr;
    private ActionManager mViceActionMgr;
    /// <summary>
    /// True from a performSkill whose skill is the caster's active skill until the next
    /// performSkillEnd; while it is set, getSerialId sends events to the vice tree.
    /// </summary>
    private bool mPerformingSkill;
    private BattleContext mBattleContext = new BattleContext();
    /// <summary>
    /// Holds the heroes of both sides plus any backups added later, keyed by hero id, for GetHero.
    /// </summary>
    private readonly Dictionary<int, battle.msg.Hero> mDicHero = new Dictionary<int, battle.msg.Hero>();
    #endregion

    #region 属性
    public BattleContext Context
    {
        get { return mBattleContext; }
        set { mBattleContext = value; }
    }
    public int BattleId { get; set; }
    public bool TestSwitch { get; set; } 
    public List<battle.msg.Hero> BlueBackups { get; protected set; }
    public List<battle.msg.Hero> RedBackups { get; protected set; }

    public int SceneId
    {
        get { return mSceneId; }
    }

    public int TotalTime
    {
        get { return mTotalTime; }
    }

    public BattleSide RedSide
    {
        get { return mRedSide; }
    }

    public BattleSide BlueSide
    {
        get { return mBlueSide; }
    }

    public bool IsAttacker
    {
        get { return mIsAttacker; }
    }

    /// <summary>
    /// Stays false until startTiming stores a start stamp; fightStart sets it back to 0.
    /// </summary>
    public bool Started
    {
        get { return mStartTime > 0; }
    }

    /// <summary>
    /// Set in fightEnd from the local side's view; OnFightEnd reads it to decide on the grayscale
    /// camera.
    /// </summary>
    public bool Win { get; protected set; }

    public BattleResult Result
    {
        get { return mBattleResult; }
    }

    public class SelectFriendArmy
    {
        public long roleId;
        public string name;
        public int mainHeroType;
        public int level;
        public int zhanli;
    }

    public SelectFriendArmy FriendAmry { get; set; }
    #endregion

    public BattleMgr()
    {
    }
    public ActionManager MainActionManager
    {
        get { return mMainActionMgr; }
    }
    public ActionManager ViceActionManager
    {
        get { return mViceActionMgr; }
    }

    public int MainParallelId
    {
        get { return mMainParallelId; }
    }

    public int ViceSerialId
    {
        get { return mViceSerialId; }
    }
    public int ViceParallelId
    {
        get { return mViceParallelId; }
    }
    public bool IsDemoMove { get; set; }

    /// <summary>
    /// Wires the manager to what drives it: the fight-end and field-loaded events, the server's
    /// SBattleResult handler and session close. Each call adds the handlers once more.
    /// </summary>
    public void Init()
    {
        BattleEvent.OnFightEnd += OnFightEnd;
        BattleEvent.OnBattleFieldLoaded += OnBattleFieldLoaded;
        SBattleResult.handler += OnSBattleResult;
        OnlineEvent.OnCloseSession += OnCloseSession;
    }

    public bool BattleStarted
    {
        get { return battleStarted; }
        set { battleStarted = value; }
    }
    bool battleStarted;

    /// <summary>
    /// On session loss the battle is torn down and its type reset to None; loadMainScene then loads
    /// the main scene only if a battle scene is showing.
    /// </summary>
    private void OnCloseSession()
    {
        Release();
        BattleStarted = false;
        mBattleContext.Type = BattleContext.BattleType.None;
        loadMainScene();
    }

    /// <summary>
    /// Resets pause, renderers, camera, effect pools and armies, and empties both action managers
    /// and every hero list and map in place. fightStart, Exit and OnCloseSession all call it.
    /// </summary>
    public void Release()
    {
        mPause = false;
        Singleton<ArrowRenderer>.Instance.Release();
        Singleton<StatusEffectMgr>.Instance.Release();
        Singleton<BattleFieldCamera>.Instance.Reset();
        if (mMainActionMgr != null)
        {
            mMainActionMgr.Clear();
        }
        if (mViceActionMgr != null)
        {
            mViceActionMgr.Clear();
        }
        Singleton<EffectPool>.Instance.Clear();
        mDicHero.Clear();
        mDicArmySerialAction.Clear();
        Singleton<ArmyMgr>.Instance.Release();
        Singleton<SkinnedMeshOptimizer>.Instance.Clear();

        if (mBlueSide.listHero != null)
        {
            mBlueSide.listHero.Clear();
        }
        if (mRedSide.listHero != null)
        {
            mRedSide.listHero.Clear();
        }
        if (BlueBackups != null)
        {
            BlueBackups.Clear();
        }
        if (RedBackups != null)
        {
            RedBackups.Clear();
        }
    }

    /// <summary>
    /// Restores normal speed before releasing. A positive RoleId goes back to the main scene;
    /// otherwise the same scene is loaded, ending on CreateRolePanel.
    /// </summary>
    public void Exit()
    {
        SpeedUp(0);
        Release();
        BattleStarted = false;
        if (Singleton<RoleMgr>.Instance.RoleId > 0)
        {
            loadMainSceneWithLoadingPanel();
        }
        else
        {
            loadCreateRolePanelWithLoadingPanel();
        }
    }

    /// <summary>
    /// For an unknown id, TryGetValue leaves the hero null, so the method returns null.
    /// </summary>
    public battle.msg.Hero GetHero(int id)
    {
        battle.msg.Hero hero;
        mDicHero.TryGetValue(id, out hero);
        return hero;
    }

    /// <summary>
    /// Shows the BattlePanel that fightStart only prepared.
    /// </summary>
    public void BattleFieldLoadFinished()
    {
        ViewManager.GetInstance().ShowView<BattlePanel>();
    }

    public void StartBattle()
    {
        Singleton<battlelogic.Battle>.Instance.Start();
    }

    /// <summary>
    /// Demo battles send no result.
    /// </summary>
    public void SendResult()
    {
        if (!Singleton<battlelogic.Battle>.Instance.IsInDemoBattle)
        {
            Singleton<battlelogic.Battle>.Instance.SendResult();
        }
    }

    private BattleResult mBattleResult;
    /// <summary>
    /// The result object is created on first use and then reused, so each message overwrites the
    /// fields of the one before.
    /// </summary>
    private void OnSBattleResult(SBattleResult msg)
    {
        if (mBattleResult == null)
        {
            mBattleResult = new BattleResult();
        }
        // Converts the attacker's outcome to the local view: a local defender (IsAttacker false)
        // with attackerWin false gets win true.
        mBattleResult.win = IsAttacker ? msg.attackerWin : !msg.attackerWin;
        mBattleResult.dropDetail = msg.dropDetail;
        mBattleResult.rate = msg.rate;
        mBattleContext.win = mBattleResult.win;
        if (BattleEvent.OnReceiveBattleResult != null)
        {
            BattleEvent.OnReceiveBattleResult();
        }
    }

    /// <summary>
    /// Each case expects data to be the matching message type. Ids without a case are ignored.
    /// </summary>
    public void OnBattleScript(int id, Marshal data)
    {
        switch (id)
        {
            case 1:// FightStart
                fightStart(data);
                break;
            case 2://HpChanged
                hpChanged(data);
                break;
            case 3://PerformSkill
                performSkill(data);
                break;
            case 6://FightEnd
                fightEnd(data);
                break;
            case 7:
                speedChanged(data);
                break;
            case 8:
                attackRangeChanged(data);
                break;
            case 16:
                startTiming(data);
                break;
            case 17:
                addEffectStatus(data);
                break;
            case 18:
                removeEffectStatus(data);
                break;
            case 19:
                shiqiChanged(data);
                break;
            case 21:
                performSkillEnd(data);
                break;
            case 22:
                addBackup(data);
                break;
            case 24:
                skillCoolBegin(data);
                break;
            case 25:
                skillCoolEnd(data);
                break;
        }
    }

    /// <summary>
    /// Returns the ids of armies on the other side whose edge-to-edge gap is below range. The army
    /// must exist in ArmyMgr.
    /// </summary>
    public List<int> GetEnemyListInRange(int armyId, float range)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId); 
        List<Army> armies = army.side == Army.Side.Red ? Singleton<ArmyMgr>.Instance.ListArmyBlue : Singleton<ArmyMgr>.Instance.ListArmyRed;
        List<int> list = new List<int>();
        foreach (Army itemArmy in armies)
        {
            // Centers 10 apart with radii 2 and 3 leave a gap of 5, so that army is listed only
            // when range is above 5; overlapping armies give a negative gap.
            if ((itemArmy.position - army.position).magnitude - army.collisionRadius - itemArmy.collisionRadius < range)
            {
                list.Add(itemArmy.id);
            }
        }
        return list;
    }

    /// <summary>
    /// Uses the same gap test on the army's own side and skips the army itself.
    /// </summary>
    public List<int> GetFriendListInRange(int armyId, float range)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId); 
        List<Army> armies = army.side == Army.Side.Red ? Singleton<ArmyMgr>.Instance.ListArmyRed : Singleton<ArmyMgr>.Instance.ListArmyBlue;
        List<int> list = new List<int>();
        foreach (Army itemArmy in armies)
        {
            if (itemArmy == army)
            {
                continue;
            }
            if ((itemArmy.position - army.position).magnitude - army.collisionRadius - itemArmy.collisionRadius < range)
            {
                list.Add(itemArmy.id);
            }
        }
        return list;
    }

    /// <summary>
    /// float.MaxValue stands for out of reach: either army is missing or retreating.
    /// </summary>
    public float GetSqrDistance(int id1, int id2)
    {
        Army army1 = Singleton<ArmyMgr>.Instance.Get(id1);
        if (army1 == null)
        {
            return float.MaxValue;
        }
        if (army1.retreat)
        {
            return float.MaxValue;
        }
        Army army2 = Singleton<ArmyMgr>.Instance.Get(id2);
        if (army2 == null)
        {
            return float.MaxValue;
        }
        if (army2.retreat)
        {
            return float.MaxValue;
        }
        // Squared distance avoids the square root, so callers must compare it with a squared
        // range.
        return (army1.position - army2.position).sqrMagnitude;
    }

    //最近的敌人
    public int GetNearEmemy(int armyId, float range, int excludeId = -1)
    {
        // Returns the enemy with the smallest center distance among those that pass the range
        // test, skipping excludeId, or -1 when none qualify.
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        List<Army> armies = army.side == Army.Side.Red ? Singleton<ArmyMgr>.Instance.ListArmyBlue : Singleton<ArmyMgr>.Instance.ListArmyRed;
        Army nearestArmy = null;
        // Because of this start value, an army more than 1000000 units away is never chosen, even
        // if it is inside range.
        float minDistance = 1000000f;
        foreach (Army army2 in armies)
        {
            if (excludeId == army2.id)
            {
                continue;
            }
            float distance = (army2.position - army.position).magnitude;
            // The filter uses the edge gap but the ranking uses center distance. With range 5 and
            // own radius 1, A (center 6, radius 1, gap 4) and B (center 7, radius 4, gap 2) both
            // pass, and A wins.
            if (distance - army.collisionRadius - army2.collisionRadius < range && distance < minDistance)
            {
                minDistance = distance;
                nearestArmy = army2;
            }
        }
        if (nearestArmy != null)
        {
            return nearestArmy.id;
        }
        return -1;
    }

    //最近的己方
    public int GetNearFriend(int armyId, float range, int excludeId = -1)
    {
        // Works like GetNearEmemy over the army's own side, and also skips the army itself.
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        List<Army> armies = army.side == Army.Side.Red ? Singleton<ArmyMgr>.Instance.ListArmyRed : Singleton<ArmyMgr>.Instance.ListArmyBlue;
        Army nearestArmy = null;
        float minDistance = 1000000f;
        foreach (Army army2 in armies)
        {
            if (army2 == army)
            {
                continue;
            }
            if (excludeId == army2.id)
            {
                continue;
            }
            float distance = (army2.position - army.position).magnitude;
            if (distance - army.collisionRadius - army2.collisionRadius < range && distance < minDistance)
            {
                minDistance = distance;
                nearestArmy = army2;
            }
        }
        if (nearestArmy != null)
        {
            return nearestArmy.id;
        }
        return -1;
    }

    /// <summary>
    /// Returns false when any army on the field stands too close to the backup spot for posId.
    /// </summary>
    public bool CanBackupShowUp(int posId, bool attacker)
    {
        cfg.BackupBattlePosCfg posCfg = cfg.BackupBattlePosCfg.Get(posId);
        // The attacker uses the config x and y as they are, while the defender negates both: (3,
        // 4) becomes (-3, 0, -4), the spot mirrored through the origin.
        Vector3 pos = new Vector3((float)posCfg.x * (attacker ? 1 : -1), 0f, (float)posCfg.y * (attacker ? 1 : -1));
        float minRange = 6f;
        foreach (var item in Singleton<ArmyMgr>.Instance.ListArmyAll)
        {
            // minRange starts at 6 and only grows, to 1.5 times the largest collision radius met
            // so far; a radius of 5 raises it to 7.5 for that army and every later one.
            if (minRange < item.collisionRadius * 1.5f)
            {
                minRange = item.collisionRadius * 1.5f;
            }
            float distance = (pos - item.position).magnitude;
            if (distance < minRange)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns -1 when the army has no current target.
    /// </summary>
    public int GetTargetEnemy(int armyId)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        if (army.TargetArmy != null)
        {
            return army.TargetArmy.id;
        }
        return -1;
    }

    public bool IsMoving(int armyId)
    {
        Army army = Singleton<ArmyMgr>.Instance.Get(armyId);
        return army.IsMoving;
    }

    /// <summary>
    /// True while ArmyMgr still holds an army for the id.
    /// </summary>
    public bool IsInScene(int armyId)
    {
        return Singleton<ArmyMgr>.Instance.Get(armyId) != null;
    }

    #region 战斗节点
    /// <summary>
    /// Starts a fight from the server's FightStart. It records the scene and duration, and resets
    /// mStartTime so Started stays false until startTiming.
    /// </summary>
    private void fightStart(Marshal data)
    {
        // Release runs first so the hero map, lists and queues of the previous fight don't mix
        // with this one.
        Release();
        FightStart msg = data as FightStart;
        mSceneId = msg.sceneId;
        mTotalTime = msg.totalTime;
        mStartTime = 0;
        // Copying into new lists means the Add calls in addBackup change these lists and not the
        // message's arrays.
        if (msg.attackerId == Singleton<RoleMgr>.Instance.RoleId)
        {
            mBlueSide.listHero = new List<battle.msg.Hero>(msg.attackers);
            mBlueSide.mainPos = msg.attackerMainPos;
            mBlueSide.formId = msg.attackerFormId;
            mRedSide.listHero = new List<battle.msg.Hero>(msg.defenders);
            mRedSide.mainPos = msg.defenderMainPos;
            mRedSide.formId = msg.defenderFormId;
            mIsAttacker = true;
        }
        else
        {
            mBlueSide.listHero = new List<battle.msg.Hero>(msg.defenders);
            mBlueSide.mainPos = msg.defenderMainPos;
            mBlueSide.formId = msg.defenderFormId;
            mRedSide.listHero = new List<battle.msg.Hero>(msg.attackers);
            mRedSide.mainPos = msg.attackerMainPos;
            mRedSide.formId = msg.attackerFormId;
            mIsAttacker = false;
        }
        // A side's main hero is the first whose posIdex equals that side's mainPos.
        foreach (battle.msg.Hero hero in mBlueSide.listHero)
        {
            if (hero.posIdex == mBlueSide.mainPos)
            {
                mBlueSide.mainHero = hero;
                break;
            }
        }
        foreach (battle.msg.Hero hero in mRedSide.listHero)
        {
            if (hero.posIdex == mRedSide.mainPos)
            {
                mRedSide.mainHero = hero;
                break;
            }
        }
        // Red is added last, so an id present on both sides keeps the red hero.
        foreach (battle.msg.Hero hero in BlueSide.listHero)
        {
            mDicHero[hero.id] = hero;
        }
        foreach (battle.msg.Hero hero in RedSide.listHero)
        {
            mDicHero[hero.id] = hero;
        }

        // Backups use the same side mapping as the hero lists.
        BlueBackups = new List<battle.msg.Hero>(mIsAttacker ? msg.attackerBackups : msg.defenderBackups);
        RedBackups = new List<battle.msg.Hero>(mIsAttacker ? msg.defenderBackups : msg.attackerBackups);

        // Listeners fire before ArmyMgr.Init, with the sides, hero map and backups already filled.
        if (BattleEvent.OnFightStart != null)
        {
            BattleEvent.OnFightStart();
        }
        Singleton<ArmyMgr>.Instance.Init();
       
        // Views are hidden and BattlePanel is only prepared here; BattleFieldLoadFinished shows
        // it.
        ViewManager.GetInstance().HideAll();
        ViewManager.GetInstance().Prepare<BattlePanel>();
    }

    /// <summary>
    /// Queues an HP action in the queue getSerialId picks: the vice root during an active skill,
    /// otherwise the caster's or the army's own main queue.
    /// </summary>
    private void hpChanged(Marshal data)
    {
        HpChanged msg = data as HpChanged;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        // The manager must match the tree isMain names, because a serial id belongs to one
        // manager.
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.HpChanged, serialId);
        ActionHpChanged addAction = action as ActionHpChanged;
        if (addAction != null)
        {
            addAction.Init(msg.id, msg.hp, msg.realHpChange, isMain);
        }
        // A death always goes on the main tree in the army's own queue, even when the HP change
        // went to the vice tree.
        if(Singleton<battlelogic.Battle>.Instance.IsArmyDead(msg.id))
        {
            ActionDie dieAction = mMainActionMgr.CreateAction(Action.Type.Die, mDicArmySerialAction[msg.id]) as ActionDie;
            dieAction.Init(msg.id);
        }
    }

    /// <summary>
    /// Records the caster. An active skill goes to the vice root; any other skill goes to the
    /// caster's own main queue.
    /// </summary>
    private void performSkill(Marshal data)
    {
        PerformSkill msg = data as PerformSkill;
        mCurPerformSkillArmyId = msg.id;
        // GetHero must find the caster; a null hero throws here. The flag is only ever set here
        // and stays set until performSkillEnd.
        if (msg.skillId == GetHero(msg.id).activeSkillId)
        {
            mPerformingSkill = true;
        }
        ActionPerformSkill action = mPerformingSkill ? mViceActionMgr.CreateAction(Action.Type.PerformSkill, mViceSerialId) as ActionPerformSkill
            : mMainActionMgr.CreateAction(Action.Type.PerformSkill, mDicArmySerialAction[msg.id]) as ActionPerformSkill;
        if (action != null)
        {
            action.Init(msg);
        }
        // Each target the battle logic reports as dead gets a death action in the caster's main
        // queue, after the skill action when that action went there too.
        foreach (PerformResult item in msg.targets)
        {
            if (Singleton<battlelogic.Battle>.Instance.IsArmyDead(item.id))
            {
                ActionDie dieAction = mMainActionMgr.CreateAction(Action.Type.Die, mDicArmySerialAction[msg.id]) as ActionDie;
                dieAction.Init(item.id);
            }
        }
    }

    /// <summary>
    /// Closes the script. After this, no new actions are expected in the marked queues.
    /// </summary>
    private void fightEnd(Marshal data)
    {
        FightEnd msg = data as FightEnd;
        // The local side won when its role matches the winner: attacker with attackerWin true, or
        // defender with attackerWin false.
        Win = msg.attackerWin == IsAttacker;
        // Marks every per-army queue, then the main root, as fully filled.
        foreach (int inum in mDicArmySerialAction.Values)
        {
            mMainActionMgr.GetAction(inum).IsFinishFillData = true;
        }   
        mMainActionMgr.GetAction(mMainSerialId).IsFinishFillData = true;
        // The FightEnd action is added before the vice root is marked filled, so it sits behind
        // every vice action already queued.
        mViceActionMgr.CreateAction(Action.Type.FightEnd, mViceSerialId);//保证剩余Action执行完毕;
        mViceActionMgr.GetAction(mViceSerialId).IsFinishFillData = true;
    }

    /// <summary>
    /// Routed like hpChanged through getSerialId; Init is skipped when the created action is not an
    /// ActionSpeedChanged.
    /// </summary>
    private void speedChanged(Marshal data)
    {
        SpeedChanged msg = data as SpeedChanged;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.SpeedChanged, serialId);
        ActionSpeedChanged addAction = action as ActionSpeedChanged;
        if (addAction != null)
        {
            addAction.Init(msg.id, msg.speed);
        }
    }

    /// <summary>
    /// Same routing, for changes to attack range.
    /// </summary>
    private void attackRangeChanged(Marshal data)
    {
        AttackRangeChanged msg = data as AttackRangeChanged;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.AttackRangeChanged, serialId);
        ActionAttackRangeChanged addAction = action as ActionAttackRangeChanged;
        if (addAction != null)
        {
            addAction.Init(msg.id, msg.range);
        }
    }

    /// <summary>
    /// Picks the queue for an event on army id, and reports through isMain which manager owns that
    /// queue.
    /// </summary>
    private int getSerialId(int id, out bool isMain)
    {
        int serialId;
        if (mPerformingSkill)
        {
            isMain = false;
            serialId = mViceSerialId;
        }
        else
        {
            isMain = true;
            // If army 5 casts a non-active skill, the caster id stays 5, so an HP change for army
            // 9 lands in army 5's queue and plays after the skill. With no caster (0) it goes to
            // army 9's own queue.
            serialId = mCurPerformSkillArmyId == 0  ? mDicArmySerialAction[id] : mDicArmySerialAction[mCurPerformSkillArmyId];
        }
        return serialId;
    }

    #endregion
    #region Action相关
    /// <summary>
    /// Creates fresh managers, replacing any earlier ones, so it must run before any event queues
    /// actions. Main tree: root, then a parallel node, then one serial queue per hero, red first
    /// and then blue. Vice tree: root, then a parallel node.
    /// </summary>
    private void startTiming(Marshal data)
    {
        // Stored in milliseconds and truncated: Time.time 12.3456 becomes 12345.
        mStartTime = (int)(Time.time * 1000);
        StartTiming msg = data as StartTiming;
        mMainActionMgr = new ActionManager();
        mViceActionMgr = new ActionManager();
        //串行根
        Action action = mMainActionMgr.CreateSerialAction(0);
        mMainSerialId = action.ID;
        //并行动作
        Action action2 = mMainActionMgr.CreateParallelAction(true, mMainSerialId);
        mMainParallelId = action2.ID;
        foreach (var hero in RedSide.listHero)
        {
            Action action3 = mMainActionMgr.CreateSerialAction(mMainParallelId);
            mDicArmySerialAction[hero.id] = action3.ID;
        }
        foreach (var hero in BlueSide.listHero)
        {
            Action action3 = mMainActionMgr.CreateSerialAction(mMainParallelId);
            mDicArmySerialAction[hero.id] = action3.ID;
        }
        // The main parallel node is marked filled once each current hero has a queue.
        action2.IsFinishFillData = true;
        //串行根
        Action action4 = mViceActionMgr.CreateSerialAction(0);
        mViceSerialId = action4.ID;
        // The vice parallel node gets no children here and is marked filled at once.
        Action action5 = mViceActionMgr.CreateParallelAction(true, mViceSerialId);
        mViceParallelId = action5.ID;
        action5.IsFinishFillData = true;
    }

    /// <summary>
    /// Routed through getSerialId; isMain is also passed to Init, as in hpChanged.
    /// </summary>
    private void addEffectStatus(Marshal data)
    {
        AddEffectStatus msg = data as AddEffectStatus;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.AddEffectStatus, serialId);
        ActionAddEffectStatus addAction = action as ActionAddEffectStatus;
        if (addAction != null)
        {
            addAction.Init(msg.id, msg.statusId, isMain);
        }
    }

    /// <summary>
    /// Same routing as addEffectStatus, without the isMain argument.
    /// </summary>
    private void removeEffectStatus(Marshal data)
    {
        RemoveEffectStatus msg = data as RemoveEffectStatus;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.RemoveEffectStatus, serialId);
        ActionRemoveEffectStatus removeAction = action as ActionRemoveEffectStatus;
        if (removeAction != null)
        {
            removeAction.Init(msg.id, msg.statusId);
        }
    }

    /// <summary>
    /// Routed like the other per-army changes.
    /// </summary>
    private void shiqiChanged(Marshal data)
    {
        ShiqiChanged msg = data as ShiqiChanged;
        bool isMain;
        int serialId = getSerialId(msg.id, out isMain);
        Action action = (isMain ? mMainActionMgr : mViceActionMgr).CreateAction(Action.Type.ShiqiChanged, serialId);
        ActionShiqiChanged shiqiAction = action as ActionShiqiChanged;
        if (shiqiAction != null)
        {
            shiqiAction.Init(msg.id, msg.value);
        }
    }

    /// <summary>
    /// Clears the caster only when the releaser matches. On a mismatch the id is logged and the
    /// caster stays, but mPerformingSkill is cleared either way, so later events return to the main
    /// tree.
    /// </summary>
    private void performSkillEnd(Marshal data)
    {
        PerformSkillEnd msg = data as PerformSkillEnd;
        if (msg.releaserId == mCurPerformSkillArmyId)
        {
            mCurPerformSkillArmyId = 0;
        }
        else
        {
            Debug.LogError("Wrong perform skill end id: " + msg.releaserId);
        }
        mPerformingSkill = false;
    }

    /// <summary>
    /// Adds the backup to its side's list and to mDicHero, queues its entry on the vice root, and
    /// gives it its own main queue.
    /// </summary>
    private void addBackup(Marshal data)
    {
        AddBackup msg = data as AddBackup;
        // Mirrors fightStart, where blue holds the attackers when IsAttacker is true and the
        // defenders when it is false.
        if (msg.isAttacker == IsAttacker)
        {
            BlueSide.listHero.Add(msg.info);
        }
        else
        {
            RedSide.listHero.Add(msg.info);
        }
        mDicHero[msg.info.id] = msg.info;
        ActionAddBackup action = mViceActionMgr.CreateAction(Action.Type.AddBackup, mViceSerialId) as ActionAddBackup;
        if (action != null)
        {
            action.Init(msg.isAttacker, msg.info);
        }
        // Without this entry, any later event for the backup would throw in getSerialId's
        // dictionary lookup.
        Action parallelServ = mMainActionMgr.CreateSerialAction(mMainParallelId);
        mDicArmySerialAction[msg.info.id] = parallelServ.ID;
    }

    /// <summary>
    /// Cool-down messages queue no action. They go straight to BattleEvent listeners and are
    /// dropped when none are subscribed.
    /// </summary>
    private void skillCoolBegin(Marshal data)
    {
        SkillCoolBegin msg = data as SkillCoolBegin;
        if (BattleEvent.OnSkillCoolBegin != null)
        {
            BattleEvent.OnSkillCoolBegin(msg.armyId, msg.coolTime, msg.offsetTime);
        }
    }

    private void skillCoolEnd(Marshal data)
    {
        SkillCoolEnd msg = data as SkillCoolEnd;
        if (BattleEvent.OnSkillCoolEnd != null)
        {
            BattleEvent.OnSkillCoolEnd(msg.armyId);
        }
    }
    /// <summary>
    /// Throttled on scaled Time.time. With the last update at 1.00, a call at 1.03 returns and one
    /// at 1.06 updates; at Time.timeScale 2 that gap is about 0.025 real seconds.
    /// </summary>
    public void Tick()
    {
        float now = Time.time;
        //计算距离上次card执行的时间差, 大于TICK_DURATION再执行
        if (now - mLaskTickTime < TICK_DURATION)
        {
            return;
        }
        // The vice manager updates before the pause check, so active-skill playback, backups and
        // the fight end keep running while the main tree is paused.
        if (mViceActionMgr != null)
        {
            mViceActionMgr.Update();
        }
        if (mPause)
        {
            mLaskTickTime = Time.time;
            return;
        }

        if (mMainActionMgr != null)
        {
            mMainActionMgr.Update();
        }
        mLaskTickTime = now;
    }

    /// <summary>
    /// Holds only the main tree; Release also clears the flag.
    /// </summary>
    public void Pause(bool pause)
    {
        mPause = pause;
    }

    public bool IsPaused()
    {
        return mPause;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an army without a queue.
    /// </summary>
    public int GetArmySerialActionID(int id)
    {
        return mDicArmySerialAction[id];
    }
    #endregion
    /// <summary>
    /// Runs on the fight-end event. It restores normal speed, lets ArmyMgr finish the fight, and
    /// releases arrows and status effects.
    /// </summary>
    private void OnFightEnd()
    {
        SpeedUp(0);
        Singleton<ArmyMgr>.Instance.FightEnd();
        Singleton<ArrowRenderer>.Instance.Release();
        Singleton<StatusEffectMgr>.Instance.Release();
        
        // On a loss, a GrayscaleEffect is added to the object named "Main Camera" if one is found.
        if(!Win)
        {
            GameObject go = GameObject.Find("Main Camera");
            if (go)
            {
                GrayscaleEffect grayScale = go.AddComponent<GrayscaleEffect>();
                grayScale.shader = Shader.Find("Hidden/Grayscale Effect");
                grayScale.enabled = true;
            }
        }
        // Demo battles leave by themselves: all views are hidden and Exit runs from a coroutine.
        if (Singleton<battlelogic.Battle>.Instance.IsInDemoBattle)
        {
            ViewManager.GetInstance().HideAll();
            Utils.StartConroutine(exitDemoBattle());
        }
    }

    /// <summary>
    /// Yields once, so Exit runs on a later frame instead of inside the fight-end callback.
    /// </summary>
    private System.Collections.IEnumerator exitDemoBattle()
    {
        yield return true;
        Exit();
    }

    /// <summary>
    /// Adds a new BattleTicker object each time the battle field finishes loading.
    /// </summary>
    private void OnBattleFieldLoaded()
    {
        GameObject go = new GameObject("BattleTicker");
        go.AddComponent<BattleTicker>();
    }

    /// <summary>
    /// Acts only in a battle scene. It clears queued loads and loads the main scene as a single
    /// task, with no loading panel or finish handler.
    /// </summary>
    private void loadMainScene()
    {
        if (!IsInBattleScene())
        {
            return;
        }
        Singleton<LoadMgr>.Instance.ClearLoadGroup();
        LoadTask task = new LoadTask();
        task.resource = cfg.Consts.MAIN_SCENE_NAME;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100f;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        Singleton<LoadMgr>.Instance.StartGroupLoad();
    }

    /// <summary>
    /// Frees battle resources, shows the loading panel, loads the main scene and switches from
    /// battle music to main music.
    /// </summary>
    private void loadMainSceneWithLoadingPanel()
    {
        Singleton<BattleResourceMgr>.Instance.Release();
        ViewManager.GetInstance().ShowView<LoadingPanel>(-1, false);
        Singleton<LoadMgr>.Instance.ClearLoadGroup();
        LoadTask task = new LoadTask();
        task.resource = cfg.Consts.MAIN_SCENE_NAME;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100f;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        // OnMainSceneLoaded removes itself, so this subscription fires once.
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished += OnMainSceneLoaded;
        Singleton<LoadMgr>.Instance.StartGroupLoad();
        Singleton<AudioMgr>.Instance.ReleaseSounds();
        Singleton<AudioMgr>.Instance.StopBattleMusic();
        Singleton<AudioMgr>.Instance.PlayMainMusic();
    }

    /// <summary>
    /// Loads the same scene as the main path, but ends by showing CreateRolePanel, which is
    /// prepared during the load.
    /// </summary>
    private void loadCreateRolePanelWithLoadingPanel()
    {
        Singleton<BattleResourceMgr>.Instance.Release();
        ViewManager.GetInstance().ShowView<LoadingPanel>(-1, false);
        Singleton<LoadMgr>.Instance.ClearLoadGroup();
        LoadTask task = new LoadTask();
        task.resource = cfg.Consts.MAIN_SCENE_NAME;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100f;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished += OnCreateRolePanelLoaded;
        Singleton<LoadMgr>.Instance.StartGroupLoad();
        Singleton<AudioMgr>.Instance.ReleaseSounds();
        Singleton<AudioMgr>.Instance.StopBattleMusic();
        Singleton<AudioMgr>.Instance.PlayMainMusic();
        ViewManager.GetInstance().Prepare<CreateRolePanel>();
    }

    void OnMainSceneLoaded()
    {
        // Assignment replaces any other OnChangeSceneFinished handler. The loading panel stays up
        // until that event arrives.
        BattleEvent.OnChangeSceneFinished = OnChangeSceneFinished;
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= OnMainSceneLoaded;
        ViewManager.GetInstance().ShowView<MainPanel>();
    }

    void OnCreateRolePanelLoaded()
    {
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= OnCreateRolePanelLoaded;
        ViewManager.GetInstance().Destroy<LoadingPanel>();
        ViewManager.GetInstance().ShowView<CreateRolePanel>();
    }

    /// <summary>
    /// Clears itself after one use and removes the loading panel.
    /// </summary>
    void OnChangeSceneFinished()
    {
        BattleEvent.OnChangeSceneFinished = null;
        ViewManager.GetInstance().Destroy<LoadingPanel>();
    }

    /// <summary>
    /// Any scene other than "main" and the configured main scene counts as a battle scene.
    /// </summary>
    public bool IsInBattleScene()
    {
        return Application.loadedLevelName != "main" && Application.loadedLevelName != cfg.Consts.MAIN_SCENE_NAME;
    }

    /// <summary>
    /// Applies the choice to the running battle and stores it in Settings; IsAuto reads the battle
    /// only.
    /// </summary>
    public void SetAuto(bool auto)
    {
        Singleton<battlelogic.Battle>.Instance.SetAutoRunSkill(auto);
        Singleton<Settings>.Instance.SetAutoBattle(auto);
    }

    public bool IsAuto()
    {
        return Singleton<battlelogic.Battle>.Instance.IsAutoRunSkill();
    }

    public void RunSkill(int armyId)
    {
        Singleton<battlelogic.Battle>.Instance.RunSkill(armyId);
    }

    public bool IsDemoBattle()
    {
        return Singleton<battlelogic.Battle>.Instance.IsInDemoBattle;
    }

    /// <summary>
    /// Levels 0, 1 and 2 give time scale 1 and the two configured speed-ups; any other value leaves
    /// Time.timeScale unchanged. Tick's throttle follows scaled time, so it speeds up too.
    /// </summary>
    public void SpeedUp(int speedUpLevel)//0 1 2
    {
        switch (speedUpLevel)
        {
            case 0:
                Time.timeScale = 1f;
                break;
            case 1:
                Time.timeScale = (float)cfg.Consts.SPEED_UP_2;
                break;
            case 2:
                Time.timeScale = (float)cfg.Consts.SPEED_UP_3;
                break;
        }
    }
}
