/*
 * Keeps the client's copy of the role's id, name, exp, level, currencies, food, naili and VIP
 * data. Init adds handlers that fill these from server messages, and RoleEvent callbacks fire when
 * values change. Between server updates, food and naili regenerate locally: a repeating timer
 * subtracts elapsed real time from a millisecond countdown and adds a point each time it drops
 * below zero, up to the cap. An exp update that changes the level sets LevelUp, which
 * ShowLevelupPanel consumes to open EmperorUpgradePanel. Static helpers compute a level from an
 * exp change and format money.
 */
using UnityEngine;
using cfg;
using emperor.msg;
using battlelogic;

public class RoleMgr : Singleton<RoleMgr>
{
    /// <summary>
    /// This is the period given to TimeUtil.RepeatCall for both regeneration timers. The ticks
    /// measure elapsed time with realtimeSinceStartup, so the period only sets how often they run.
    /// </summary>
    const int FOOD_TIMER_DURATION = 1;
    const int NAILI_TIMER_DURATION = 1;

    long roleId;
    string roleName;
    int exp;
    int level;
    int oldLevel;
    long money;
    int yuanbao;
    int food;
    int hunli;
    int mMaxFood;
    /// <summary>
    /// Holds the milliseconds until the next food point. updateFood counts it down, and it is
    /// pinned to 0 when food reaches the cap.
    /// </summary>
    int mNextUpdateFoodTime;
    /// <summary>
    /// Records realtimeSinceStartup at the last countdown adjustment, so each tick subtracts only
    /// the time since the previous tick or server update.
    /// </summary>
    float mLastUpdateFoodRealtime;
    /// <summary>
    /// A value of 0 means no food timer is scheduled, and OnRoleInfo starts one only in that case.
    /// </summary>
    int mUpdateFoodTimerId;
    bool levelUp;
    int oldFood;
    /// <summary>
    /// This value is added to totalPay in GetVipChargeProgress.
    /// </summary>
    int oldTotalPay;

    int mMaxNaiLi;
    int mNaiLi;
    int mNextUpdateNailiTime;
    float mLastUpdateNailiRealtime;
    int mUpdateNailiTimerId;

    int vipLevel;
    int totalPay;


    public int NextUpdateFoodTimeInMilliseconds
    {
        get
        {
            return mNextUpdateFoodTime;
        }
    }

    public int NextUpdateNailiTimeInMilliseconds
    {
        get
        {
            return mNextUpdateNailiTime;
        }
    }

    bool mFirstLogin = false;
    public void Init()
    {
        online.msg.SLogin.handler += OnLogin;
        online.msg.SLoginRole.handler += onLoginRole;
        emperor.msg.SEmperorInfo.handler += OnRoleInfo;
        emperor.msg.SEmperorUpdateExp.handler += OnExpChanged;
        emperor.msg.SEmperorUpdateFood.handler += OnFoodChanged;
        emperor.msg.SEmperorUpdateNaili.handler += OnNailiChanged;
        emperor.msg.SEmperorUpdateMoney.handler += OnMoneyChanged;
        emperor.msg.SEmperorUpdateYuanbao.handler += OnYuanbaoChanged;
        emperor.msg.SHunLiChanged.handler += OnHunliChanged;
        emperor.msg.SEmperorUpdateVipLevel.handler += OnSEmperorUpdateVipLevel;
        emperor.msg.SEmperorUpdateTotalPay.handler += OnSEmperorUpdateTotalPay;
        OnlineEvent.onLoginFinished += OnLoginFinished;
        OnlineEvent.OnCloseSession += OnCloseSession;
        // The naili cap comes from a constant, while the food cap comes from server messages.
        mMaxNaiLi = Consts.MAX_NAILI;
    }

    void OnCloseSession()
    {
        // Stops food regeneration and zeroes the id, so the next OnRoleInfo schedules a new timer.
        if (mUpdateFoodTimerId != 0)
        {
            TimeUtil.CancelCall(mUpdateFoodTimerId);
        }
        mUpdateFoodTimerId = 0;
    }

    public bool LevelUp
    {
        set { levelUp = value; }
        get { return levelUp; }
    }

    public int EquipMax
    {
        get
        {
            VipCfg cfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
            return cfg.rights[6];
        }
    }

    public int OldLevel
    {
        get { return oldLevel; }
    }

    public int OldFood
    {
        get { return oldFood; }
        set { oldFood = value; }
    }
    public int VipLevel
    {
        get
        {
            return vipLevel;
        }
    }

    public int TotalPay
    {
        get
        {
            return totalPay;
        }
    }

    public int Food
    {
        get { return food; }
    }

    public int Naili
    {
        get { return mNaiLi; }
    }

    public int NailiMax
    {
        get { return mMaxNaiLi; }
    }

    public int FoodMax
    {
        get
        {
            return mMaxFood;
        }
    }

    public int NextUpdateFoodTime
    {
        get
        {
            return mNextUpdateFoodTime;
        }
    }

    public int Yuanbao
    {
        get
        {
            return yuanbao;
        }
    }

    public long Money
    {
        get
        {
            return money;
        }
    }

    public int Hunli
    {
        get
        {
            return hunli;
        }
    }

    public int Level
    {
        get { return level; }
    }

    public int Exp
    {
        get { return exp; }
    }

    public int ExpMax
    {
        get
        {
            EmperorCfg cfg = EmperorCfg.Get(level);
            // A level with no config row yields int.MaxValue, so exp never reaches the cap there.
            return cfg == null ? int.MaxValue : cfg.exp;
        }
    }

    public int HeroNumMax
    {
        get
        {
            EmperorCfg cfg = EmperorCfg.Get(level);
            VipCfg vipCfg = VipCfg.Get(vipLevel);
            return cfg.heroesLimit + vipCfg.rights[3];
        }
    }


    public string RoleName
    {
        get { return roleName; }
    }

    public long RoleId
    {
        get { return roleId; }
    }

    void OnRoleInfo(emperor.msg.SEmperorInfo msg)
    {
        exp = msg.info.exp;
        level = msg.info.level;
        // oldLevel and oldFood are set equal to the current values, so a full info refresh does
        // not count as a level change.
        oldLevel = level;
        money = msg.info.money;
        yuanbao = msg.info.yuanbao;
        food = msg.info.food;
        oldFood = food;
        hunli = msg.info.hunLi;
        oldTotalPay = msg.info.oldTotalPay;


        mMaxFood = msg.info.maxFood;
        mNextUpdateFoodTime = msg.info.nextUpdateFoodTime;
        mLastUpdateFoodRealtime = Time.realtimeSinceStartup;

        mNaiLi = msg.info.naili;
        mNextUpdateNailiTime = msg.info.nextUpdateNailiTime;
        mLastUpdateNailiRealtime = Time.realtimeSinceStartup;

        vipLevel = msg.info.vipLevel;
        totalPay = msg.info.totalPay;
        if (RoleEvent.OnUpdateFoodTimeChanged != null)
        {
            RoleEvent.OnUpdateFoodTimeChanged(mNextUpdateFoodTime);
        }
        if (RoleEvent.OnUpdateNailiTimeChanged != null)
        {
            RoleEvent.OnUpdateNailiTimeChanged(mNextUpdateNailiTime);
        }

        // Timers are created only once. Later info messages reset the countdowns, and the existing
        // timers keep running on them.
        if (mUpdateFoodTimerId == 0)
        {
            mUpdateFoodTimerId = TimeUtil.RepeatCall(FOOD_TIMER_DURATION, FOOD_TIMER_DURATION, updateFood);
        }
        

        if (mUpdateNailiTimerId == 0)
        {
            mUpdateNailiTimerId = TimeUtil.RepeatCall(NAILI_TIMER_DURATION, NAILI_TIMER_DURATION, updateNaili);
        }
        

        if (Singleton<Settings>.Instance.IsPushNotification())
        {
            Singleton<NotificationMgr>.Instance.ScheduleFoodLocalNotification();
            Singleton<NotificationMgr>.Instance.ScheduleNailiLocalNotification();
        }
    }
    private void updateFood(params object[] args)
    {
        // At or above the cap the tick returns before touching the countdown or the timestamp.
        if (food >= mMaxFood)
        {
            return;
        }        

        float time = Time.realtimeSinceStartup;        
        // Suppose the countdown is 500 ms and 1.7 s have passed: 500 - 1700 = -1200. If
        // GENERATE_FOOD_TIME were 1000, the loop would add one food (-200), then another (800),
        // and stop.
        mNextUpdateFoodTime -= (int)((time - mLastUpdateFoodRealtime) * 1000);
        mLastUpdateFoodRealtime = time;        

        while (mNextUpdateFoodTime < 0)
        {            
            food++;            
            if (food >= mMaxFood)
            {
                // Reaching the cap pins the countdown to 0 and clamps food, which also ends the
                // loop.
                mNextUpdateFoodTime = 0;
                food = mMaxFood;
            }
            else
            {
                mNextUpdateFoodTime += Consts.GENERATE_FOOD_TIME;
            }

            if (RoleEvent.foodChanged != null)
            {
                RoleEvent.foodChanged(food);
            }
        }
        if (RoleEvent.OnUpdateFoodTimeChanged != null)
        {
            RoleEvent.OnUpdateFoodTimeChanged(mNextUpdateFoodTime);
        }

        // Keeps OldFood in step with regenerated food.
        OldFood = food;
    }

    private void updateNaili(params object[] args)
    {
        // Naili follows the same countdown scheme as food, with its own timestamp and cap.
        if (mNaiLi >= mMaxNaiLi)
        {
            return;
        }
        float time = Time.realtimeSinceStartup;
        mNextUpdateNailiTime -= (int)((time - mLastUpdateNailiRealtime) * 1000);
        mLastUpdateNailiRealtime = time;

        while (mNextUpdateNailiTime < 0)
        {
            mNaiLi++;
            if (mNaiLi >= mMaxNaiLi)
            {
                mNextUpdateNailiTime = 0;
                mNaiLi = mMaxNaiLi;
            }
            else
            {
                mNextUpdateNailiTime += Consts.GENERATE_NAILI_TIME;
            }

            if (RoleEvent.nailiChanged != null)
            {
                RoleEvent.nailiChanged(mNaiLi);
            }
        }
        if (RoleEvent.OnUpdateNailiTimeChanged != null)
        {
            RoleEvent.OnUpdateNailiTimeChanged(mNextUpdateNailiTime);
        }
    }

    void OnLogin(online.msg.SLogin msg)
    {
        roleId = msg.roleId;
        roleName = msg.roleName;
    }

    public int GetVipChargeProgress()
    {
        return totalPay + oldTotalPay;
    }

    void onLoginRole(online.msg.SLoginRole msg)
    {
        roleId = msg.roleId;
        roleName = msg.roleName;
    }

    public void ShowLevelupPanel()
    {
        if (levelUp)
        {
            // Opens the panel with 410 as its first argument and clears the flag, so a second call
            // does nothing until the level changes again.
            ViewManager.GetInstance().ShowView<EmperorUpgradePanel>(410, null);
            levelUp = false;
        }
    }

    void OnSEmperorUpdateVipLevel(SEmperorUpdateVipLevel msg)
    {
        vipLevel = msg.vipLevel;
    }

    void OnSEmperorUpdateTotalPay(SEmperorUpdateTotalPay msg)
    {
        totalPay = msg.totalPay;
    }

    void OnExpChanged(SEmperorUpdateExp msg)
    {
        // The previous level is captured before it is overwritten. EmperorUpgradePanel reads it as
        // the "before" level.
        oldLevel = level;

        level = msg.level;
        if (oldLevel != level)
        {
            if (RoleEvent.levelChanged != null)
            {
                RoleEvent.levelChanged(level);
            }
            // The flag stays set until ShowLevelupPanel or the panel's onShow clears it.
            levelUp = true;
        }

        exp = msg.exp;
        if (RoleEvent.expChanged != null)
        {
            RoleEvent.expChanged(exp);
        }
    }

    void OnMoneyChanged(SEmperorUpdateMoney msg)
    {
        money = msg.money;
        if (RoleEvent.moneyChanged != null)
        {
            RoleEvent.moneyChanged(money);
        }
    }

    void OnFoodChanged(SEmperorUpdateFood msg)
    {
        food = msg.food;
        mNextUpdateFoodTime = msg.nextUpdateFoodTime;
        mLastUpdateFoodRealtime = Time.realtimeSinceStartup;
        mMaxFood = msg.maxFood;
        if (RoleEvent.foodChanged != null)
        {
            RoleEvent.foodChanged(food);
        }

        // The timer is cancelled and rescheduled on every server food update, so regeneration runs
        // from the new countdown and timestamp.
        if (mUpdateFoodTimerId != 0)
        {
            TimeUtil.CancelCall(mUpdateFoodTimerId);
        }

        // Above the cap the countdown is zeroed, and updateFood then returns early.
        if (food > mMaxFood)
        {
            mNextUpdateFoodTime = 0;
        }
        if (RoleEvent.OnUpdateFoodTimeChanged != null)
        {
            RoleEvent.OnUpdateFoodTimeChanged(mNextUpdateFoodTime);
        }
        mUpdateFoodTimerId = TimeUtil.RepeatCall(FOOD_TIMER_DURATION, FOOD_TIMER_DURATION, updateFood);

        if (Singleton<Settings>.Instance.IsPushNotification())
        {
            Singleton<NotificationMgr>.Instance.ScheduleFoodLocalNotification();
        }
    }

    void OnNailiChanged(SEmperorUpdateNaili msg)
    {
        mNaiLi = msg.naili;
        mNextUpdateNailiTime = msg.nextUpdateNailiTime;
        mLastUpdateNailiRealtime = Time.realtimeSinceStartup;
        if (RoleEvent.nailiChanged != null)
        {
            RoleEvent.nailiChanged(mNaiLi);
        }
        
        if (mUpdateNailiTimerId != 0)
        {
            TimeUtil.CancelCall(mUpdateNailiTimerId);
        }
        
        if (mNaiLi > mMaxNaiLi)
        {
            mUpdateNailiTimerId = 0;
        }
        if (RoleEvent.OnUpdateNailiTimeChanged != null)
        {
            RoleEvent.OnUpdateNailiTimeChanged(mNextUpdateNailiTime);
        }
        // The naili timer is rescheduled on every server naili update, the same as food.
        mUpdateNailiTimerId = TimeUtil.RepeatCall(NAILI_TIMER_DURATION, NAILI_TIMER_DURATION, updateNaili);

        if (Singleton<Settings>.Instance.IsPushNotification())
        {
            Singleton<NotificationMgr>.Instance.ScheduleNailiLocalNotification();
        }
    }

    void OnHunliChanged(SHunLiChanged msg)
    {
        hunli = msg.hunLi;
        if (RoleEvent.hunliChanged != null)
        {
            RoleEvent.hunliChanged(hunli);
        }
    }

    void OnYuanbaoChanged(SEmperorUpdateYuanbao msg)
    {
        yuanbao = msg.yuanbao;
        if (RoleEvent.yuanbaoChanged != null)
        {
            RoleEvent.yuanbaoChanged(yuanbao);
        }
    }

    private void OnLoginFinished()
    {
        Singleton<AudioMgr>.Instance.StopLoginMusic();
        // A roleId of 0 means no role exists, so a demo battle starts instead of the main screen.
        if (Singleton<RoleMgr>.Instance.roleId == 0)
        {
            battlelogic.Battle.StartDemoBattle();
        }
        else
        {
            // While a battle is running, no music or view change is made here.
            if (!Singleton<BattleMgr>.Instance.BattleStarted)
            {
                Singleton<AudioMgr>.Instance.PlayMainMusic();
                // New users get MainPanel directly. Others first go through LoadingPanel while the
                // main scene loads.
                if (OnlineMgr.Ins.IsNewUser)
                {
                    ViewManager.GetInstance().ShowView<MainPanel>();
                }
                else
                {                    
                    loadMainScene();
                }
            }

        }
    }

    private void loadMainScene()
    {
        ViewManager.GetInstance().ShowView<LoadingPanel>(-1, false);

        Singleton<LoadMgr>.Instance.ClearLoadGroup();

        LoadTask task = new LoadTask();
        task.resource = Consts.MAIN_SCENE_NAME;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        // The handler is subscribed before StartGroupLoad so completion is not missed, and
        // OnMainSceneLoaded unsubscribes it.
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished += OnMainSceneLoaded;
        Singleton<LoadMgr>.Instance.StartGroupLoad();
    }

    void OnMainSceneLoaded()
    {
        // Unsubscribing keeps later group loads from reopening MainPanel.
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= OnMainSceneLoaded;
        ViewManager.GetInstance().Destroy<LoadingPanel>();
        ViewManager.GetInstance().ShowView<MainPanel>();
    }

    /// <summary>
    /// 除了建议，其他地方不推荐使用这个属性。 推荐使用EmperorCfg.GetAll().Count。每次修改数据表都需要修改此函数，目前需要废弃此方法。
    /// </summary>
    public static int MaxLevel
    {
        // The value is computed once by probing EmperorCfg from level 1 until Get returns null;
        // rows 1 to 60 give 60. The result is cached in s_mMaxLevel. 0 means not yet computed, so
        // an empty table is probed again on each call.
        get
        {
            if (s_mMaxLevel == 0)
            {
                int i = 1;
                for (; EmperorCfg.Get(i) != null; i++) { }
                s_mMaxLevel = i - 1;
            }

            return s_mMaxLevel;
        }
    }
    /// <summary>
    /// Each level's EmperorCfg exp is the amount needed to leave that level, and leftover exp
    /// carries into the next level.
    /// </summary>
    public static void CalcRoleLevelExp(int expChange, int curLevel, int curExp, out int level, out int exp)
    {
        if (expChange == 0)
        {
            level = curLevel;
            exp = curExp;
            return;
        }

        int totalExp = curExp + expChange;
        EmperorCfg cfg = EmperorCfg.Get(curLevel);

        if (expChange < 0)
        {
            // When losing a level, the negative remainder is taken from the previous level's full
            // bar. For example, level 3 with exp 10 and a change of -30 gives -20, and if level
            // 2's exp is 100 the result is level 2 with exp 80. The loop stops at level 1.
            while (totalExp < 0 && curLevel > 1)//掉级
            {
                expChange = totalExp;
                curLevel--;
                cfg = EmperorCfg.Get(curLevel);
                curExp = cfg.exp;
                totalExp = curExp + expChange;

                if (curLevel == 1)
                {
                    break;
                }
            }
            //如果此时totalExp还是小于0只能当下经验为0
            if (totalExp > 0)
            {
                exp = totalExp;
            }
            else
            {
                exp = 0;
            }
            level = curLevel;
        }
        else
        {
            int maxExp = cfg.exp;
            // For example, with level 1 needing 100 and level 2 needing 150, level 1 with exp 80
            // plus 200 gives 280. That becomes 180 at level 2, then 30 at level 3.
            while (totalExp >= maxExp)
            {
                expChange = totalExp - maxExp;
                curLevel++;
                cfg = EmperorCfg.Get(curLevel);
                maxExp = cfg.exp;
                totalExp = 0 + expChange;
            }

            exp = totalExp;
            level = curLevel;
        }
    }

    public int GetZhanli()
    {
        int zhanli = 0;
        // Combat power is the sum of Zhanli over the heroes in the current formation's troops.
        foreach (formation.msg.Troop troop in Singleton<FormationMgr>.Instance.GetFormation().troops)
        {
            HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
            zhanli += heroInfo.Zhanli;
        }
        return zhanli;
    }

    static int s_mMaxLevel = 0;

    /// <summary>
    /// 获取角色名称
    /// </summary>
    public string GetRandomName()
    {
        int m1 = Name1Cfg.GetAll().Count;
        int m2 = Name2Cfg.GetAll().Count;
        int m3 = Name3Cfg.GetAll().Count;

        // Each part is drawn by id, with the range starting at 1 and bounded by that table's row
        // count plus one.
        string s1 = Name1Cfg.Get(Utils.Random(1, m1 + 1)).content;
        string s2 = Name2Cfg.Get(Utils.Random(1, m2 + 1)).content;
        string s3 = Name3Cfg.Get(Utils.Random(1, m3 + 1)).content;

        // The third part is appended only when the second part is a single character. A
        // one-character s2 gives s1+s2+s3, and a two-character s2 gives s1+s2.
        return s1 + s2 + (s2.Length > 1 ? string.Empty : s3);
    }

    public void ReleaseNameCfg()
    {
        // Empties the lists returned by GetAll for the three name tables.
        Name1Cfg.GetAll().Clear();
        Name2Cfg.GetAll().Clear();
        Name3Cfg.GetAll().Clear();
    }

    public void CreateRole(string roleName)
    {
        online.msg.CCreateRole msg = new online.msg.CCreateRole();
        msg.roleName = roleName;
        // Sends the create request with SCreateRole passed as the expected reply type.
        OnlineMgr.Ins.Send(msg, typeof(online.msg.SCreateRole));
    }

    public static string GetMoneyText()
    {
        string money = string.Empty;
        long curMoney = Singleton<RoleMgr>.Instance.Money;
        // Above 1,000,000, money is formatted through string 310 using integer division by 10000,
        // so 2,345,678 passes 234. At or below that, the plain number is shown.
        if (curMoney > 1000000)
        {
            money  = Utils.GetString(310, curMoney/10000);
        }
        else
        {
            money = curMoney.ToString();
        }
        return money;
    }
}
