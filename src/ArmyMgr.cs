/*
 * Owns every army in the battle. It builds them from both sides' hero lists when the field loads,
 * keeps the id dictionary and the all, blue, red and retreated lists in step, and drives them each
 * frame. Tick animates all armies every frame but runs logic ticks and automatic orders only once
 * TICK_DURATION has passed, and orders only between OnStartTiming and FightEnd. Player input on
 * blue armies arrives through NGUI press and drag callbacks that select an army, draw its path and
 * issue a move on release. The order routine walks a rush, attack, chase priority per army, and
 * looping battle sounds follow whether any army moves or attacks.
 */
using UnityEngine;
using battle.msg;
using System;
using System.Collections.Generic;
using cfg;

public class ArmyMgr : Singleton<ArmyMgr>
{
    /// <summary>
    /// Logic interval in seconds, about 1/15 s. Tick skips the logic until this much Time.time has
    /// passed since mLastTickTime.
    /// </summary>
    const float TICK_DURATION = 0.0666666667f;
    // 发布命令后停顿多久再发布下一个命令, 让玩家自己有时间操作.
    const float ORDER_FREEZE_TIME = 2.0f;
    /// <summary>
    /// Text ids that are resolved with Utils.GetString and compared with hero names during the demo
    /// battle's scripted move.
    /// </summary>
    const int TXT_ZHANGFEI_NAME = 975;
    const int TXT_NANHUA_NAME = 974;
    /// <summary>
    /// Active armies of both sides. Retreat removes an army from this list and its side list but
    /// keeps it in mDicArmy and mListArmyRetreat, so it still animates and can still be looked up.
    /// </summary>
    List<Army> mListArmyAll;
    List<Army> mListArmyBlue;
    List<Army> mListArmyRed;
    // 已撤退的武将
    List<Army> mListArmyRetreat;
    /// <summary>
    /// Every created army by hero id, including retreated ones. This is filled by createArmys and
    /// CreateBackupArmy and read by Get.
    /// </summary>
    Dictionary<int, Army> mDicArmy;
    Army mArmySelected;
    UnityEngine.Camera mCamera;
    /// <summary>
    /// Time.time of the last logic tick. It is reset on load and held at the current time while
    /// paused.
    /// </summary>
    float mLastTickTime;
    /// <summary>
    /// Destination for the move issued on release: the army's own position when a drag starts, then
    /// the last battlefield hit during the drag.
    /// </summary>
    Vector3 mLastDragPos = Vector3.zero;
    Vector3 mLastTerrainDragPos;
    bool mStartTiming;
    /// <summary>
    /// Set once the battlefield has loaded and the armies exist, and cleared by Release, so Tick
    /// does nothing outside a battle.
    /// </summary>
    bool mCanTick;
    bool mFightEnd;
    bool mPause;
    /// <summary>
    /// True from the first drag callback until the next press or release event, and decides whether
    /// a release issues a move.
    /// </summary>
    bool mDraging;
    GameObject mMoveEffect;
    /// <summary>
    /// The flags last computed by updateBattleSound, which Pause uses to restart the right loops on
    /// resume.
    /// </summary>
    bool mSomeArmyMoving;
    bool mSomeArmyAttacking;
    bool mSomeArmyBowAttacking;
    /// <summary>
    /// AudioMgr instance ids of the looping sounds. 0 means not playing; the play methods are only
    /// called when the id is 0, and the stop methods reset it to 0.
    /// </summary>
    int mArmyMovingSoundInstanceId = 0;
    int mArmyAttackingSoundInstanceId = 0;
    int mArmyBowAttackingSoundInstanceId = 0;
    /// <summary>
    /// realtimeSinceStartup of the last accepted press, used to drop presses that come within 0.2 s
    /// of it.
    /// </summary>
    float mPressFrameTime = 0.0f;

    /// <summary>
    /// Hooks the battle events. Release unhooks the same three handlers, so each Init needs a
    /// matching Release or the handlers fire twice.
    /// </summary>
    public void Init()
    {
        BattleEvent.OnBattleFieldLoaded += OnBattleFieldLoaded;
        BattleEvent.OnStartTiming += OnStartTiming;
        BattleEvent.OnArmyAttackRangeChanged += OnArmyAttackRangeChanged;
    }

    public List<Army> ListArmyAll { get { return mListArmyAll; } }
    public List<Army> ListArmyRed { get { return mListArmyRed; } }
    public List<Army> ListArmyBlue { get { return mListArmyBlue; } }

    /// <summary>
    /// Tears the battle down. It unhooks the events, removes input handlers from blue armies,
    /// releases every army in the dictionary (retreated ones included), clears the collections and
    /// the shared renderers, and stops ticking.
    /// </summary>
    public void Release()
    {
        BattleEvent.OnBattleFieldLoaded -= OnBattleFieldLoaded;
        BattleEvent.OnStartTiming -= OnStartTiming;
        BattleEvent.OnArmyAttackRangeChanged -= OnArmyAttackRangeChanged;

        // mDicArmy stays null until the first battlefield load, so a Release before any battle
        // skips the army cleanup.
        if(mDicArmy != null)
        {
            foreach (var army in mDicArmy.Values)
            {
                if (army.side == Army.Side.Blue)
                {
                    removeArmyListener(army);
                }
                army.Release();
            }
            mDicArmy.Clear();
            mListArmyAll.Clear();
            mListArmyRetreat.Clear();
        }

        Singleton<ShadowRenderer>.Instance.Release();

        mCanTick = false; mLastTickTime = 0F; mPause = false;

        Army.ReleaseResource();
        UnityEngine.Object.Destroy(mMoveEffect);

        Singleton<SpearPathRenderer>.Instance.Clear();
    }

    /// <summary>
    /// 选择武将
    /// </summary>
    /// <param name="id"></param>
    /// <param name="notify">改变是否通知ui</param>
    public void Select(int id, bool notify)
    {
        // 取消选定的选定，点击空白处会触发-1
        mArmySelected = Get(id);
        Army.ShowSelect(mArmySelected);

        if (mArmySelected != null)
        {
            Army.ShowTarget(mArmySelected.TargetArmy);
        }
        else
        {
            Army.ShowTarget(null);
        }
        
        if (BattleEvent.OnSelectArmy != null && mArmySelected != null && notify)
        {
            BattleEvent.OnSelectArmy(id);
        }
    }

    /// <summary>
    /// Returns null for unknown ids. Retreated armies stay in the dictionary and are still
    /// returned, which callers check via army.retreat.
    /// </summary>
    public Army Get(int id)
    {
        if (mDicArmy.ContainsKey(id))
            return mDicArmy[id];

        return null;
    }

    /// <summary>
    /// Unknown or already retreated ids return early, so repeated calls are harmless.
    /// </summary>
    public void Retreat(int id)
    {
        Army army = Get(id);
        if (army == null) return;

        if (army.retreat) return;

        Singleton<SpearPathRenderer>.Instance.RemovePointLine(id);
        Singleton<SpearPathRenderer>.Instance.Remove(id);
        Singleton<StatusEffectMgr>.Instance.Remove(id);

        // The selection is cleared first, so the selection display never keeps a retreated army.
        if (army == mArmySelected) Select(-1, false);

        // 所有以此武将为目标的都停止
        foreach (var each in mListArmyAll)
        {
            if (each.TargetArmy == army)
            {
                each.TargetArmy = null;
                Singleton<SpearPathRenderer>.Instance.Remove(each.id);
                if (each.IsMoving) each.Stop(false);
                each.SinceLastOrderTime = 10000;
            }
            if (each.AttackingArmy == army)
            {
                each.NormalAttack(null);
            }
            each.RemoveFromAttackSet(army);
        }

        // The army then joins mListArmyRetreat so it keeps animating and ticking. Removing it from
        // its side list and mListArmyAll afterwards hides it from AI targeting and from
        // CollideAll, and removing it after the loop above keeps that foreach valid.
        army.Retreat();
        mListArmyRetreat.Add(army);
        if (army.side == Army.Side.Blue)
        {
            removeArmyListener(army);
            for (int i = 0; i < mListArmyBlue.Count; i++)
            {
                if (mListArmyBlue[i] == army)
                {
                    mListArmyBlue.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < mListArmyRed.Count; i++)
            {
                if (mListArmyRed[i] == army)
                {
                    mListArmyRed.RemoveAt(i);
                    break;
                }
            }
        }

        for (int i = 0; i < mListArmyAll.Count; i++)
        {
            if (mListArmyAll[i] == army)
            {
                mListArmyAll.RemoveAt(i);
                break;
            }
        }

        if (BattleEvent.OnArmyRetreat != null)
        {
            BattleEvent.OnArmyRetreat(id);
        }
    }

    /// <summary>
    /// Applies to both active and retreated armies. On resume it restarts only the loops whose last
    /// flag is set and that are not already playing.
    /// </summary>
    public void Pause(bool pause)
    {
        mPause = pause;

        Singleton<SpearPathRenderer>.Instance.Pause(mPause);

        foreach (var each in mListArmyAll)
        {
            each.Pause(mPause);
        }
        foreach (var each in mListArmyRetreat)
        {
            each.Pause(mPause);
        }

        if (mPause)
        {
            stopMoveSound();
            stopAttackSound();
            stopBowAttackSound();
        }
        else
        {
            if (mSomeArmyMoving && mArmyMovingSoundInstanceId == 0)
            {
                playMoveSound();
            }
            if (mSomeArmyAttacking && mArmyAttackingSoundInstanceId == 0)
            {
                playAttackSound();
            }
            if (mSomeArmyBowAttacking && mArmyBowAttackingSoundInstanceId == 0)
            {
                playBowAttackSound();
            }
        }
    }

    public void Tick()
    {
        if (!mCanTick) return;
        
        Singleton<ShadowRenderer>.Instance.Tick();
        Singleton<SpearPathRenderer>.Instance.Tick();

        // 骨骼动画每帧播放，逻辑运算部分按照固定间隔去运算.
        foreach (var each in mListArmyAll)
        {
            each.TickRole(Time.deltaTime);
        }
        foreach (var each in mListArmyRetreat)
        {
            each.TickRole(Time.deltaTime);
        }


        if (mPause)
        {
            mLastTickTime = Time.time; // 避免暂停解除后, 立刻开始多 tick N 次. 
            return;
        }

        float curTime = Time.time;
        // deltaTime is the whole time elapsed since the last logic tick rather than TICK_DURATION.
        // For example, a last tick at 1.00 and now at 1.10 passes 0.10 to every army.
        float deltaTime = curTime - mLastTickTime;
        // 按固定间隔执行以模拟app上的战场特性.
        if (deltaTime < TICK_DURATION) return;

        foreach (var each in mListArmyAll)
        {
            each.Tick(deltaTime);
        }
        foreach (var each in mListArmyRetreat)
        {
            each.Tick(deltaTime);
        }

        // Automatic orders run only after OnStartTiming and stop once FightEnd sets mFightEnd.
        if (mStartTiming && !mFightEnd)
        {
            tickOrder(deltaTime);
        }
        mLastTickTime = curTime;

        updateBattleSound();
    }

    bool isSomeArmyMoving()
    {
        foreach (var each in ListArmyAll)
        {
            if (each.IsMoving) return true;
        }
        return false;
    }
    /// <summary>
    /// Attacking armies whose config bingZhong is not 3 feed the attack loop, while
    /// isSomeArmyBowAttacking takes exactly those equal to 3, so each attacking army counts towards
    /// one of the two loops.
    /// </summary>
    bool isSomeArmyAttacking()
    {
        foreach (var each in ListArmyAll)
        {
            if (each.IsAttacking == false)
                continue;

            BingZhongCfg bingZhongCfg = BingZhongCfg.Get(each.bingzhongCfgId);
            if (bingZhongCfg.bingZhong != 3)
                return true;
        }
        return false;
    }
    bool isSomeArmyBowAttacking()
    {
        foreach (var each in ListArmyAll)
        {
            if (each.IsAttacking == false)
                continue;

            BingZhongCfg bingZhongCfg = BingZhongCfg.Get(each.bingzhongCfgId);
            if (bingZhongCfg.bingZhong == 3)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Runs after each logic tick. A loop starts only when its id is 0, so repeated calls do not
    /// stack sounds, and it stops as soon as no army qualifies.
    /// </summary>
    void updateBattleSound()
    {
        mSomeArmyMoving = isSomeArmyMoving();
        mSomeArmyAttacking = isSomeArmyAttacking();
        mSomeArmyBowAttacking = isSomeArmyBowAttacking();

        if (mSomeArmyMoving)
        {
            if (mArmyMovingSoundInstanceId == 0)
            {
                playMoveSound();
            }
        }
        else
        {
            stopMoveSound();
        }


        if (mSomeArmyAttacking)
        {
            if (mArmyAttackingSoundInstanceId == 0)
            {
                playAttackSound();
            }

        }
        else
        {
            stopAttackSound();
        }

        if (mSomeArmyBowAttacking)
        {
            if (mArmyBowAttackingSoundInstanceId == 0)
            {
                playBowAttackSound();
            }
        }
        else
        {
            stopBowAttackSound();
        }
    }
    /// <summary>
    /// The terrain's MoveSound picks the loop. Any value other than 0 or 1 leaves the id at 0, so
    /// updateBattleSound tries again on every logic tick.
    /// </summary>
    void playMoveSound()
    {
        TerrainCfg terrainCfg = TerrainCfg.Get(Singleton<BattleMgr>.Instance.SceneId);
        switch(terrainCfg.MoveSound)
        {
            case 0: mArmyMovingSoundInstanceId = Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.Move); break;
            case 1: mArmyMovingSoundInstanceId = Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SnowMove); break;
        }
    }
    /// <summary>
    /// Both kinds are stopped with the same id because the id alone does not record which one was
    /// started.
    /// </summary>
    void stopMoveSound()
    {
        Singleton<AudioMgr>.Instance.StopBattleSound(AudioMgr.BattleSound.Move, mArmyMovingSoundInstanceId);
        Singleton<AudioMgr>.Instance.StopBattleSound(AudioMgr.BattleSound.SnowMove, mArmyMovingSoundInstanceId);
        mArmyMovingSoundInstanceId = 0;
    }
    void playAttackSound()
    {
        mArmyAttackingSoundInstanceId = Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.Attack);
    }
    void stopAttackSound()
    {
        Singleton<AudioMgr>.Instance.StopBattleSound(AudioMgr.BattleSound.Attack, mArmyAttackingSoundInstanceId);
        mArmyAttackingSoundInstanceId = 0;
    }
    void playBowAttackSound()
    {
        mArmyBowAttackingSoundInstanceId = Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.BowAttack);
    }
    void stopBowAttackSound()
    {
        Singleton<AudioMgr>.Instance.StopBattleSound(AudioMgr.BattleSound.BowAttack, mArmyBowAttackingSoundInstanceId);
        mArmyBowAttackingSoundInstanceId = 0;
    }

    // 每隔一段时间应该给强制给武将下达一次命令
    void tickOrder(float deltaTime)
    {
        float curTime = Time.time;
        foreach (var each in mListArmyAll)
        {
            // 没有开启自动ai的武将
            if (each.auto == false) continue;

            // Each auto army accumulates time since its last order and is ordered once that
            // reaches 2 s. order resets the time to 0 only when it actually issues a move or
            // attack, so an army that got nothing is reconsidered on the next tick.
            each.SinceLastOrderTime += deltaTime;
            if (each.SinceLastOrderTime < ORDER_FREEZE_TIME) continue;

            order(each);
        }
    }

    /// <summary>
    /// The order of steps matters. Renderers and army resources load before createArmys, the move
    /// effect load starts after it so the callback can attach the effect to existing armies, and
    /// ticking is enabled last with the logic clock reset.
    /// </summary>
    void OnBattleFieldLoaded()
    {
        Singleton<ArrowRenderer>.Instance.Init(200);
        Singleton<ShadowRenderer>.Instance.Init(150, 1f);
        Singleton<SpearPathRenderer>.Instance.Init();
        
        Army.LoadResource();
        createArmys();
        loadMoveEffect();

        mSomeArmyAttacking = false; mSomeArmyBowAttacking = false; mSomeArmyMoving = false;
        mLastTickTime = Time.time;
        mStartTiming = false;
        mCanTick = true;
    }

    /// <summary>
    /// Enables automatic orders and player input. firstOrder issues the opening moves at once
    /// instead of waiting ORDER_FREEZE_TIME.
    /// </summary>
    void OnStartTiming()
    {
        mStartTiming = true;
        mFightEnd = false;
        addListeners();
        firstOrder(); // 不用等待第一个tick
    }

    void loadMoveEffect()
    {
        LoadTask loadTask = new LoadTask();
        loadTask.resource = cfg.TerrainCfg.Get(Singleton<BattleMgr>.Instance.SceneId).moveeffect;
        loadTask.type = LoadTask.ResType.AssetBundle;
        loadTask.onLoaded = onLoadedMoveEffect;

        Singleton<LoadMgr>.Instance.Load(loadTask);
    }

    /// <summary>
    /// Instantiates one inactive effect and hands it to each active army. Backup armies created
    /// later attach it in CreateBackupArmy.
    /// </summary>
    void onLoadedMoveEffect(string strPath, object obj, object context)
    {
        AssetBundle ab = obj as AssetBundle;
        mMoveEffect = UnityEngine.Object.Instantiate(ab.mainAsset as GameObject) as GameObject;
        mMoveEffect.name = ab.mainAsset.name;
        mMoveEffect.SetActive(false);
        mMoveEffect.transform.position = Vector3.zero;
        mMoveEffect.transform.localRotation = Quaternion.identity;

        foreach (var each in mListArmyAll)
        {
            each.AttachMoveEffect(mMoveEffect);
        }
    }

    /// <summary>
    /// Stops every active army and detaches its input. mFightEnd then keeps Tick from calling
    /// tickOrder.
    /// </summary>
    public void FightEnd()
    {
        // 武将不再自动追击
        foreach (var each in mListArmyAll)
        {
            each.Stop(true);
            removeArmyListener(each);
        }
        mFightEnd = true;
    }

    /// <summary>
    /// Creates fresh collections, so armies from an earlier load are no longer reachable through
    /// this manager.
    /// </summary>
    void createArmys()
    {
        mDicArmy = new Dictionary<int, Army>();
        mListArmyAll = new List<Army>();
        mListArmyBlue = new List<Army>();
        mListArmyRed = new List<Army>();
        mListArmyRetreat = new List<Army>();

        // Formation coordinates are mirrored depending on the local player's role. As attacker,
        // blue uses (x, y) and red (-x, -y); as defender, blue uses (-x, -y) and red (x, y). Blue
        // always faces +z and red faces -z.
        int factor = Singleton<BattleMgr>.Instance.IsAttacker ? 1 : -1;
        int reverseFactor = -factor;

        int countOfBlueBackup = 0;
        foreach (var each in Singleton<BattleMgr>.Instance.BlueSide.listHero)
        {
            Army army = new Army();
            FormationCfg form = FormationCfg.Get(Singleton<BattleMgr>.Instance.BlueSide.formId);
            // posIdex is 1-based into the formation's positions.
            HeroPosition pos = form.positions[each.posIdex - 1];

            Singleton<SpearPathRenderer>.Instance.AddPointLine(each.id);

            army.Instantiate(each, Army.Side.Blue, new Vector3((float)pos.x * factor, 0, (float)pos.y * factor),
                Quaternion.LookRotation(Vector3.forward));
            mListArmyAll.Add(army);
            mDicArmy[each.id] = army;
            mListArmyBlue.Add(army);
            army.backup = false;

            ++countOfBlueBackup;
        }
        foreach (var each in Singleton<BattleMgr>.Instance.RedSide.listHero)
        {
            Army army = new Army();
            FormationCfg form = FormationCfg.Get(Singleton<BattleMgr>.Instance.RedSide.formId);
            HeroPosition pos = form.positions[each.posIdex - 1];

            Singleton<SpearPathRenderer>.Instance.AddPointLine(each.id);

            army.Instantiate(each, Army.Side.Red, new Vector3((float)pos.x * reverseFactor, 0, (float)pos.y * reverseFactor),
                Quaternion.LookRotation(Vector3.back));
            mListArmyAll.Add(army);
            mDicArmy[each.id] = army;
            mListArmyRed.Add(army);
            army.backup = false;
        }
    }

    /// <summary>
    /// 创建后备武将，此武将暂不自动ai
    /// </summary>
    /// <param name="hero"></param>
    public void CreateBackupArmy(bool isAttacker, Hero hero)
    {
        int factor = Singleton<BattleMgr>.Instance.IsAttacker ? 1 : -1;
        int reverseFactor = -factor;

        Army army = new Army();
        BackupBattlePosCfg pos = BackupBattlePosCfg.Get(hero.posIdex);

        Army.Side side = Singleton<BattleMgr>.Instance.IsAttacker == isAttacker ? Army.Side.Blue : Army.Side.Red;
        if (side == Army.Side.Blue)
        {
            int easyFactor = factor;
            army.Instantiate(hero, side, new Vector3((float)pos.x * easyFactor, 0, (float)pos.y * easyFactor),
                Quaternion.identity);
            mListArmyBlue.Add(army);
        }
        else
        {
            int easyReverseFactor = reverseFactor;
            army.Instantiate(hero, side, new Vector3((float)pos.x * easyReverseFactor, 0, (float)pos.y * easyReverseFactor),
                Quaternion.LookRotation(Vector3.back));
            mListArmyRed.Add(army);
        }
        mListArmyAll.Add(army);
        mDicArmy[hero.id] = army;

        army.backup = true;
        army.SinceLastOrderTime = 10000;
        army.AttachMoveEffect(mMoveEffect);
        army.TickRole(0);
    }

    /// <summary>
    /// Adds a World_3D UICamera to the main camera so NGUI delivers press and drag events to army
    /// colliders. It also caches the camera that raycasts and screen projections rely on, so those
    /// need OnStartTiming first.
    /// </summary>
    void addListeners()
    {
        GameObject go = GameObject.Find("Main Camera");
        mCamera = go.camera;
        UICamera ourNgui = go.AddComponent<UICamera>();
        ourNgui.eventType = UICamera.EventType.World_3D;
        
        foreach (var each in mListArmyBlue)
        {
            addArmyListener(each);
        }
    }

    void addArmyListener(Army army)
    {
        //先remove
        removeArmyListener(army);

        UIEventListener.Get(army.collider).onDrag = OnDragBlueArmy;
        UIEventListener.Get(army.collider).onPress = OnPressBlueArmy;
        // Stores the army id on the collider, which OnPressBlueArmy reads back with UIContext.Get.
        UIContext.Attach(army.collider, army.id);
    }

    void removeArmyListener(Army army)
    {
        UIEventListener.Get(army.collider).onDrag = null;
        UIEventListener.Get(army.collider).onPress = null;
    }

    /// <summary>
    /// Fires repeatedly while any blue collider is dragged, but always acts on the army selected by
    /// the preceding press.
    /// </summary>
    public void OnDragBlueArmy(GameObject go, Vector2 delta)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
            return;

        if (mArmySelected == null) return;

        // 从拖拽开始时候起, 武将就不在 ai 控制之下.
        if (!mDraging)
        {
            // On the first drag event the army leaves AI control and loses its target. The release
            // then moves it to mLastDragPos with mCurTargetArmy.
            mDraging = true;
            mArmySelected.auto = false;
            mArmySelected.TargetArmy = null;
            mLastDragPos = mArmySelected.position;
            mCurTargetArmy = null;
        }
        // During the demo's scripted move, only the hero whose name matches TXT_ZHANGFEI_NAME's
        // text may be dragged. Other heroes keep the drag state but draw nothing.
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove && Singleton<BattleMgr>.Instance.GetHero(mArmySelected.id).name != Utils.GetString(TXT_ZHANGFEI_NAME))
        {
            return;
        }

        Vector3 hit;
        if (raytraceBattleField(UICamera.currentTouch.pos, out hit))
        {
            if ((hit - mArmySelected.position).magnitude < 2)
            {
                // 离武将2米的范围内，不显示拖拽线
                return;
            }
            // 划线
            Singleton<SpearPathRenderer>.Instance.Add(mArmySelected.id);

            // 查找目标敌军
            Army redArmy = raytraceRedArmy(hit);
            if (redArmy != null)
            {
                mArmySelected.TargetArmy = redArmy;

                if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove)
                {
                    if(Singleton<BattleMgr>.Instance.GetHero(redArmy.id).name != Utils.GetString(TXT_NANHUA_NAME))
                    {
                        mArmySelected.TargetArmy = null;
                        Army.ShowTarget(null);
                    }
                    else
                    {
                        Army.ShowTarget(redArmy);
                    }
                }
                else
                {
                    Army.ShowTarget(redArmy);
                }
            }

            // 判断是否已经拖拽到远处了，如果拖到远处则推拽目标取消
            if (redArmy == null && mArmySelected.TargetArmy != null)
            {
                Vector3 dragPos = getScreenPos(hit);
                Vector3 tarPos = getScreenPos(mArmySelected.TargetArmy.position);

                dragPos.z = 0;
                tarPos.z = 0;

                if ((dragPos - tarPos).sqrMagnitude > 10000)
                    mArmySelected.TargetArmy = null;
            }

            // 显示路径箭头
            if (mArmySelected.TargetArmy == null)
            {
                mLastDragPos = hit;
                mArmySelected.ShowPathInfo(hit, null);
                mCurTargetArmy = null;
            }
            else
            {
                mLastDragPos = hit;
                mCurTargetArmy = mArmySelected.TargetArmy;
                mArmySelected.ShowPathInfo(hit, mArmySelected.TargetArmy);
            }
            mArmySelected.auto = false;
        }
    }

    Vector3 getScreenPos(Vector3 worldPos)
    {
        return mCamera.WorldToScreenPoint(worldPos);
    }

    /// <summary>
    /// Handles both press and release. A press within 0.2 s of the last accepted one is ignored
    /// entirely. A release that ends a drag moves the selected army, except during the demo's
    /// scripted move, and the drag flag is cleared by both presses and releases.
    /// </summary>
    public void OnPressBlueArmy(GameObject go, bool isPress)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
            return;

        if (isPress)
        {
            float nowPressTime = Time.realtimeSinceStartup;
            if (nowPressTime - mPressFrameTime > 0.2f)
            {
                mPressFrameTime = nowPressTime;
            }
            else
            {
                return;
            }
        }
        else
        {
            // 移动武将
            if (mArmySelected != null && mDraging && !Singleton<BattleMgr>.Instance.IsDemoMove)
            {
                mArmySelected.MoveTo(mLastDragPos, true, mCurTargetArmy);
            }
        }
        
        mDraging = false;

        if (isPress)
        {
            // The pressed collider's army id comes from UIContext. Pressing a retreated army
            // clears the selection instead of selecting it.
            int id = UIContext.Get<int>(go);
            Army army = Get(id);

            // 可能选中了已撤退的武将
            if (army.retreat)
            {
                if (mArmySelected != null) Select(-1, false);
                return;
            }

            Select(id, true);
        }

        // In the demo's scripted move, the release moves the designated hero only when its target
        // is the hero named by TXT_NANHUA_NAME, which also ends the scripted move. Any other
        // target is dropped.
        if (Singleton<BattleMgr>.Instance.IsDemoBattle() && Singleton<BattleMgr>.Instance.IsDemoMove && mArmySelected != null && !isPress)
        {
            if (Singleton<BattleMgr>.Instance.GetHero(mArmySelected.id).name != Utils.GetString(TXT_ZHANGFEI_NAME))
            {
                return;
            }
            if (mArmySelected.TargetArmy != null)
            {
                if (Singleton<BattleMgr>.Instance.GetHero(mArmySelected.TargetArmy.id).name != Utils.GetString(TXT_NANHUA_NAME))
                {
                    mArmySelected.TargetArmy = null;
                    Army.ShowTarget(null);
                    return;
                }

                Singleton<BattleMgr>.Instance.IsDemoMove = false;
                mArmySelected.MoveTo(mArmySelected.TargetArmy.position, false, mArmySelected.TargetArmy);
            }
        }

        if (BattleEvent.OnPressArmy != null)
        {
            BattleEvent.OnPressArmy(isPress);
        }
    }

    bool raytraceBattleField(Vector2 screenPos, out Vector3 hit)
    {
        Ray ray = mCamera.ScreenPointToRay(screenPos);
        if (BattleField.Raycast(ray, out hit)) return true;

        return false;
    }

    Army raytraceRedArmy(Vector3 worldPos)
    {
        // A head hovered during the drag wins over distance, unless that army has retreated since.
        if (mOverHeadRedArmy != null && !mOverHeadRedArmy.retreat)
        {
            return mOverHeadRedArmy;
        }
        foreach (var each in mListArmyRed)
        {
            Vector3 delta = worldPos - each.position;
            // 为了方便点选,视野范围
            if (delta.sqrMagnitude < each.collisionRadius * each.collisionRadius * (Singleton<BattleMgr>.Instance.IsDemoBattle() ? 8 : 4))
            {
                return each;
            }
        }
        return null;
    }

    /// <summary>
    /// The red army whose head the drag is over. It is set and cleared by the two head callbacks
    /// below.
    /// </summary>
    Army mOverHeadRedArmy;

    Army mCurTargetArmy;

    public void OnDragOverRedArmyHead(Army army)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
            return;

        mOverHeadRedArmy = army;
    }

    /// <summary>
    /// Clears only when leaving the same army, so an out event that arrives after another army's
    /// over event does not wipe it.
    /// </summary>
    public void OnDragOutRedArmyHead(Army army)
    {
        if (Singleton<BattleFieldCamera>.Instance.IsPinching)
            return;

        if (mOverHeadRedArmy == army)
            mOverHeadRedArmy = null;
    }

    // 战斗开始即触发对自己全部武将1次ai循环，以模拟app上战斗特性.
    void firstOrder()
    {
        foreach (var each in mListArmyAll)
        {
            // Each army keeps its x and y and heads to z 0, the line the two mirrored formations
            // face across, in rushing mode.
            Vector3 to = each.position; to.z = 0;
            each.MoveTo(to, false, null);
            each.IsRushing = true;
            each.SinceLastOrderTime = 0;
        }
    }

    /// <summary>
    /// A linear scan by squared distance that skips retreated armies. An empty or all-retreated
    /// input returns null, and on ties the first army found wins.
    /// </summary>
    Army getNearestArmy(Vector3 pos, IEnumerable<Army> armys)
    {
        Army nearestArmy = null;
        float nearestDis = float.PositiveInfinity;
        foreach (var each in armys)
        {
            if (each.retreat) continue;
            
            float dis = (pos - each.position).sqrMagnitude;
            if (dis < nearestDis)
            {
                nearestDis = dis;
                nearestArmy = each;
            }
        }

        return nearestArmy;
    }

    /// <summary>
    /// 寻找血量最少的武将
    /// </summary>
    /// <param name="armys"></param>
    /// <returns></returns>
    Army getWeakestArmy(IEnumerable<Army> armys)
    {
        Army weakestArmy = null;
        float mostWeak = float.PositiveInfinity;
        foreach (var each in armys)
        {
            if (each.retreat) continue;
            
            if (each.hp < mostWeak)
            {
                mostWeak = each.hp;
                weakestArmy = each;
            }
        }

        return weakestArmy;
    }

    /// <summary>
    /// Measures to each army's edge rather than its center, and clears the set first so one set can
    /// be reused. For example, an army of radius 1 at distance 10 is in a view range of 9.5,
    /// because 10 minus 1 is 9.
    /// </summary>
    void getArmySetInViewRange(Vector3 pos, float viewRange, IEnumerable<Army> armys, ref HashSet<Army> setInViewRange)
    {
        setInViewRange.Clear();
        foreach (var each in armys)
        {
            if ((pos - each.position).magnitude - each.collisionRadius < viewRange)
            {
                setInViewRange.Add(each);
            }
        }
    }

    void getArmySetInAttackRadius(Army army, IEnumerable<Army> enemies, ref HashSet<Army> setInAttackRadius)
    {
        setInAttackRadius.Clear();
        foreach (var each in enemies)
        {
            if (army.isInAttackRadius(each))
            {
                setInAttackRadius.Add(each);
            }
        }
    }

    // 若武将还在冲锋模式中，检查是否可以从冲锋模式退出
    bool checkRushFinished(Army army)
    {
        // Returns whether rushing may stop. Both the crossing check and reaching the other half
        // clear IsRushing.
        if (!army.IsRushing) return true;
        List<Army> enemy = getEnemy(army);
        // 检查是否在垂直方向上已经和敌人有所交叉
        float verRelDis = 100000; // 和敌人的z周垂直距离
        foreach (var each in enemy)
        {
            float tmp = Mathf.Abs(each.position.z - army.position.z);
            if (tmp < verRelDis)
            {
                verRelDis = tmp;
            }
        }
        if (verRelDis < cfg.Consts.RUSH_FINISH_MIN_VER_DISTANCE)
        {
            army.IsRushing = false;
            return true;
        }

        // 检查是否已经杀到对面
        if (army.side == Army.Side.Blue)
        {
            if (army.position.z >= 0) { army.IsRushing = false; return true; }
        }
        if (army.side == Army.Side.Red)
        {
            if (army.position.z <= 0) { army.IsRushing = false; return true; }
        }

        return false;
    }

    // 模拟app上的ai，区分冲锋和正常进攻
    void order(Army army)
    {
        if (army.auto == false) return;
        // 找到离army最近的敌军
        Army nearestArmy = null;
        List<Army> enemy = getEnemy(army);

        // 冲锋阶段
        if (army.IsRushing)
        {
            checkRushFinished(army);
            if (!army.IsRushing)     // 冲锋完成
            {
                nearestArmy = getNearestArmy(army.position, enemy);
                army.TargetArmy = nearestArmy;
                if (army.TargetArmy != null && !army.IsStopping)
                {
                    army.MoveTo(army.TargetArmy.position, false, army.TargetArmy);
                    army.SinceLastOrderTime = 0;
                }
                return;
            }
        }

        // 如果当前目标在射程范围则继续攻击
        if (army.TargetArmy != null && army.isInAttackRadius(army.TargetArmy))
        {
            // Movement is halted before attacking, so the army attacks from where it stands.
            if (army.IsMoving) army.Stop(false);
            if (!army.IsStopping)
            {
                army.NormalAttack(army.TargetArmy);
                army.SinceLastOrderTime = 0;
            }
            return ;
        }

        // This set is reused as the view range set below, which clears it first.
        HashSet<Army> setInAttackRadius = new HashSet<Army>();

        // 如果攻击范围内有目标则攻击攻击范围内最近的目标
        getArmySetInAttackRadius(army, enemy, ref setInAttackRadius);
        if (setInAttackRadius.Count > 0)
        {
            army.TargetArmy = getNearestArmy(army.position, setInAttackRadius);
            if (army.IsMoving) army.Stop(false);
            if (!army.IsStopping)
            {
                army.NormalAttack(army.TargetArmy);
                army.SinceLastOrderTime = 0;
            }
            return ;
        }

        // 如果当前正在攻击武将，则只要没有攻击范围内的敌人则强制转移战斗目标
        if (army.AttackingArmy != null)
        {
            army.NormalAttack(null);
        }

        // 视野范围内有武将则向视野范围内最近的目标移动
        HashSet<Army> inViewRange = setInAttackRadius;
        getArmySetInViewRange(army.position, army.viewRange, enemy, ref inViewRange);
        if (inViewRange.Count > 0)
        {
            nearestArmy = getNearestArmy(army.position, inViewRange);
            army.TargetArmy = nearestArmy;
            if (!army.IsStopping)
            {
                army.MoveTo(army.TargetArmy.position, false, army.TargetArmy);
                army.SinceLastOrderTime = 0;
            }
            return;
        }

        // 冲锋阶段不追击
        if (army.IsRushing) return;

        // 不在冲锋阶段，追击最近的敌军
        nearestArmy = getNearestArmy(army.position, enemy);
        army.TargetArmy = nearestArmy;
        if (army.TargetArmy != null)
        {
            if (!army.IsStopping)
            {
                army.MoveTo(army.TargetArmy.position, false, army.TargetArmy);
                army.SinceLastOrderTime = 0;
            }
        }
        else
        {
            // 没有敌军
            army.Stop(true);
        }
    }

    /// <summary>
    /// Returns the live side list, which no longer holds retreated armies.
    /// </summary>
    List<Army> getEnemy(Army army)
    {
        return army.side == Army.Side.Blue ? mListArmyRed : mListArmyBlue;
    }

    /// <summary>
    /// Reselecting the current army refreshes its selection and target display without notifying
    /// the UI.
    /// </summary>
    void OnArmyAttackRangeChanged(int id)
    {
        if (mArmySelected == null) return;
        if (mArmySelected.id == id)
        {
            Select(id, false);
        }
    }

    /// <summary>
    /// Passes true only for the matching id and false for the others. ReleaseHighlight passes true
    /// to every active army.
    /// </summary>
    public void HighlightArmy(int id)
    {
        foreach (var each in mListArmyAll)
        {
            // 跳过撤退的武将
            if (each.retreat) continue;
            each.Highlight(each.id == id);
        }
    }

    public void ReleaseHighlight()
    {
        foreach (var each in mListArmyAll)
        {
            // 跳过撤退的武将
            if (each.retreat) continue;
            each.Highlight(true);
        }
    }
}

/// <summary>
/// Sorts armies by squared distance from a fixed point, nearest first. The difference is cast to
/// int, so squared distances of 4.6 and 4.2 give 0 and compare as equal.
/// </summary>
sealed public class ArmyDistanceCmp : System.Collections.Generic.IComparer<Army>
{
    Vector3 mPos;
    public ArmyDistanceCmp(Vector3 pos)
    {
        mPos = pos;
    }

    public int Compare(Army x, Army y)
    {
        return (int)((x.position - mPos).sqrMagnitude - (y.position - mPos).sqrMagnitude);
    }
}
