/*
 * Drives the main hub screen. Awake caches the prefab's widgets. onInit wires button clicks,
 * records the expanded menu positions and registers the panel's own red-dot hints. Each onShow
 * subscribes to role, chat, online-reward and routine-activity events, then refreshes labels,
 * progress bars, buttons and hints. onHide removes each subscription onShow adds, and onDestroy
 * calls onHide. Hints all go through UpdateHint and hintDic, which holds the panel's children plus
 * a few objects found in the scene at show time. Most clicks open child or modal views through
 * ViewManager, some only after a level or function check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using battlelogic;
/// <summary>
/// A View registered with ViewManager in Awake; static SetBottomMenuVisible reaches the live
/// instance through ViewManager.GetView.
/// </summary>
public class MainPanel : View
{
    /// <summary>
    /// Keys for hintDic. Only values registered in onInit or onShow drive an object; UpdateHint
    /// ignores the rest.
    /// </summary>
    public enum HintType
    {
        CuXiaoHint,
        ActivityHint,
        SearchHint,
        RewardHint,
        SignHint,
        UpgradeHint,
        AchievementHint,
        FriendHint,
        MailHint,
        MenuHint,
        NewbieHint,
        RechargeHint,
        MissionHint,
        OnlineRewardHint,
        MainNewbieHint,
        Pack,
        Exchange,
        Equip,
        ZhuanPan,
        Wanted,
        Chongzhisongli,
        Xingyunjialin,
        Xiuliandashi,
        MineHint,
        MineHintScene,
    };

    /// <summary>
    /// Message id passed to AlertBox.Show along with Consts.JOIN_JUN_TUAN_LEVEL when the role's
    /// level is below it.
    /// </summary>
    const int OPEN_JUN_TUAN_TIP = 1205;
    /// <summary>
    /// Message id passed to AlertBox.Show along with the level required by LuckyDropCfg entry 1.
    /// </summary>
    const int TXT_LEVEL_NOT_REACH_LUCKYDROP_NEED = 422;

    /// <summary>
    /// Expanded local positions of m_bottom and m_right, taken in onInit. onClickPack springs the
    /// menus back to them.
    /// </summary>
    Vector3 mBottomPartPos;
    Vector3 mRightPartPos;
    /// <summary>
    /// Starts true because the menus begin expanded. onClickPack flips it, and SetBottomMenuVisible
    /// and UpdateMenuHint read it.
    /// </summary>
    bool mMenuShown = true;
    /// <summary>
    /// Looked up by name on every show. Its Camera and UICamera are enabled there and disabled in
    /// onHide.
    /// </summary>
    private GameObject mMainCamera;

    private GameObject mAdvancedEffects;

    //新扩展hint
    private GameObject m_exchange_hint = null;
    /// <summary>
    /// Scene objects, not children of this panel. onShow looks them up with GameObject.Find and
    /// maps them to the Exchange, SearchHint and MineHintScene keys.
    /// </summary>
    private GameObject m_search_hint = null;
    private GameObject m_mine_hint_s = null;
    /// <summary>
    /// Maps each hint type to the red-dot object it toggles. onInit adds the panel's own hints with
    /// Add, so each key there must be unique. onShow writes the scene hints with the indexer, so
    /// repeated shows replace those entries instead of throwing.
    /// </summary>
    private readonly Dictionary<HintType, GameObject> hintDic = new Dictionary<HintType, GameObject>();

    private GameObject m_ui;
    private GameObject m_bottom_left;
    private GameObject m_bottom;
    private GameObject btn_baoguo;
    private GameObject m_baoguoHint;
    private GameObject btn_wujiang;
    /// <summary>
    /// Filled from the UIGameObjectList on m_bottom_buttonsObj. unpackButtonAnim tweens these in
    /// array order, and the array order sets each button's offset.
    /// </summary>
    private GameObject[] m_bottom_buttons;
    private GameObject m_bottom_buttonsObj;
    private GameObject btn_zhanyi;
    private GameObject btn_zhuangbei;
    private GameObject m_zhuangbeiHint;
    private GameObject btn_tujian;
    private GameObject btn_buzhen;
    /// <summary>
    /// Only its local position is read: it is the collapsed target for m_bottom in onClickPack.
    /// m_rightStub plays the same role for m_right.
    /// </summary>
    private GameObject m_bottomStub;
    private GameObject btn_pack;
    /// <summary>
    /// Summary red dot shown while the menu is collapsed and a hidden button needs attention;
    /// UpdateMenuHint sets it.
    /// </summary>
    private GameObject m_menuHint;
    private GameObject m_PackGear;
    private GameObject m_rightStub;
    private GameObject m_right;
    private GameObject btn_haoyou;
    private GameObject m_friendHint;
    private GameObject[] m_right_buttons;
    private GameObject m_right_buttonsObj;
    private GameObject btn_dailyTask;
    private GameObject m_taskHint;
    private GameObject m_top;
    private GameObject txt_gold;
    private GameObject btn_buy_money;
    private GameObject txt_gem;
    private GameObject btn_buy_yuanbao;
    private GameObject btn_head;
    private GameObject m_role_head;
    private GameObject txt_junling;
    private GameObject txt_food;
    private GameObject txt_role_name;
    private GameObject pgsb_exp;
    private GameObject txt_exp;
    private GameObject txt_lv;
    private GameObject pgsb_food;
    private GameObject pgsb_junling;
    private GameObject m_vip_level;
    private GameObject btn_youjian;
    private GameObject m_mailHint;
    private GameObject m_top_right;
    private GameObject m_icon_list1;
    private GameObject btn_chongzhi;
    private GameObject m_chongzhiHint;
    private GameObject btn_jialin;
    private GameObject m_jialinHint;
    private GameObject btn_wanted;
    private GameObject m_wantedHint;
    private GameObject btn_xiulian;
    private GameObject m_xiulianHint;
    private GameObject btn_zhuanpan;
    private GameObject m_zhuanPanHint;
    private GameObject btn_shouchong;
    private GameObject m_icon_list2;
    private GameObject btn_activity;
    private GameObject m_activity_hint;
    private GameObject btn_jiangli;
    private GameObject m_rewardHint;
    private GameObject btn_yueka;
    private GameObject btn_onlineReward;
    private GameObject txt_onlineRewardTime;
    private GameObject m_zaixianHint;
    private GameObject btn_shop;
    private GameObject m_cuXiaoHint;
    private GameObject m_extra_pos;
    private GameObject btn_chat;
    private GameObject m_chat_new;

    /// <summary>
    /// All lookups go through FindChild, so every path below must exist in the prefab. A missing
    /// child makes Transform.Find return null, and reading gameObject from it then throws. The
    /// constants only build paths: bottom and right sit under bottomLeft, and head under top.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        const string bottomLeft = "m_ui/m_bottom_left/GameObject/";
        const string bottom = bottomLeft + "m_bottom/";
        const string right = bottomLeft + "m_right/";
        const string top = "m_ui/m_top/";
        const string head = top + "head/";
        const string topRight = "m_ui/m_top_right/";
        const string iconList1 = topRight + "m_icon_list1/";
        const string iconList2 = topRight + "m_icon_list2/";

        m_ui = FindChild("m_ui");
        m_bottom_left = FindChild("m_ui/m_bottom_left");
        m_bottom = FindChild(bottomLeft + "m_bottom");
        btn_baoguo = FindChild(bottom + "baoguo/btn_baoguo");
        m_baoguoHint = FindChild(bottom + "baoguo/btn_baoguo/m_baoguoHint");
        btn_wujiang = FindChild(bottom + "wujiang/btn_wujiang");
        m_bottom_buttonsObj = FindChild(bottom + "m_bottom_buttons");
        // objects is read once here, so the animation later uses the list as it was at Awake.
        m_bottom_buttons = m_bottom_buttonsObj.GetComponent<UIGameObjectList>().objects;
        btn_zhanyi = FindChild(bottom + "zhanyi/btn_zhanyi");
        btn_zhuangbei = FindChild(bottom + "zhuangbei/btn_zhuangbei");
        m_zhuangbeiHint = FindChild(bottom + "zhuangbei/btn_zhuangbei/m_zhuangbeiHint");
        btn_tujian = FindChild(bottom + "tujian/btn_tujian");
        btn_buzhen = FindChild(bottom + "buzhen/btn_buzhen");
        m_bottomStub = FindChild(bottomLeft + "m_bottomStub");
        btn_pack = FindChild(bottomLeft + "btn_pack");
        m_menuHint = FindChild(bottomLeft + "m_menuHint");
        m_PackGear = FindChild(bottomLeft + "m_PackGear");
        m_rightStub = FindChild(bottomLeft + "m_rightStub");
        m_right = FindChild(bottomLeft + "m_right");
        btn_haoyou = FindChild(right + "haoyou/btn_haoyou");
        m_friendHint = FindChild(right + "haoyou/btn_haoyou/m_friendHint");
        m_right_buttonsObj = FindChild(right + "m_right_buttons");
        m_right_buttons = m_right_buttonsObj.GetComponent<UIGameObjectList>().objects;
        btn_dailyTask = FindChild(right + "richang/btn_dailyTask");
        m_taskHint = FindChild(right + "richang/btn_dailyTask/m_taskHint");
        m_top = FindChild("m_ui/m_top");
        txt_gold = FindChild(top + "gold/txt_gold");
        btn_buy_money = FindChild(top + "gold/btn_buy_money");
        txt_gem = FindChild(top + "gem/txt_gem");
        btn_buy_yuanbao = FindChild(top + "gem/btn_buy_yuanbao");
        btn_head = FindChild(head + "btn_head");
        m_role_head = FindChild(head + "m_role_head");
        txt_junling = FindChild(head + "txt_junling");
        txt_food = FindChild(head + "txt_food");
        txt_role_name = FindChild(head + "txt_role_name");
        pgsb_exp = FindChild(head + "pgsb_exp");
        txt_exp = FindChild(head + "txt_exp");
        txt_lv = FindChild(head + "txt_lv");
        pgsb_food = FindChild(head + "pgsb_food");
        pgsb_junling = FindChild(head + "pgsb_junling");
        m_vip_level = FindChild(head + "m_vip_level");
        btn_youjian = FindChild(top + "youjian/btn_youjian");
        m_mailHint = FindChild(top + "youjian/btn_youjian/m_mailHint");
        m_top_right = FindChild("m_ui/m_top_right");
        m_icon_list1 = FindChild(topRight + "m_icon_list1");
        btn_chongzhi = FindChild(iconList1 + "btn_chongzhi");
        m_chongzhiHint = FindChild(iconList1 + "btn_chongzhi/m_chongzhiHint");
        btn_jialin = FindChild(iconList1 + "btn_jialin");
        m_jialinHint = FindChild(iconList1 + "btn_jialin/m_jialinHint");
        btn_wanted = FindChild(iconList1 + "btn_wanted");
        m_wantedHint = FindChild(iconList1 + "btn_wanted/m_wantedHint");
        btn_xiulian = FindChild(iconList1 + "btn_xiulian");
        m_xiulianHint = FindChild(iconList1 + "btn_xiulian/m_xiulianHint");
        btn_zhuanpan = FindChild(iconList1 + "btn_zhuanpan");
        m_zhuanPanHint = FindChild(iconList1 + "btn_zhuanpan/m_zhuanPanHint");
        btn_shouchong = FindChild(iconList1 + "btn_shouchong");
        m_icon_list2 = FindChild(topRight + "m_icon_list2");
        btn_activity = FindChild(iconList2 + "btn_activity");
        m_activity_hint = FindChild(iconList2 + "btn_activity/m_activity_hint");
        btn_jiangli = FindChild(iconList2 + "btn_jiangli");
        m_rewardHint = FindChild(iconList2 + "btn_jiangli/m_rewardHint");
        btn_yueka = FindChild(iconList2 + "btn_yueka");
        btn_onlineReward = FindChild(iconList2 + "btn_onlineReward");
        txt_onlineRewardTime = FindChild(iconList2 + "btn_onlineReward/txt_onlineRewardTime");
        m_zaixianHint = FindChild(iconList2 + "btn_onlineReward/m_zaixianHint");
        btn_shop = FindChild(iconList2 + "btn_shop");
        m_cuXiaoHint = FindChild(iconList2 + "btn_shop/m_cuXiaoHint");
        m_extra_pos = FindChild(topRight + "m_extra_pos");
        btn_chat = FindChild("m_ui/leftbottom/btn_chat");
        m_chat_new = FindChild("m_ui/leftbottom/btn_chat/m_chat_new");
        // Registration happens only after all fields are cached, so ViewManager sees a panel whose
        // references are already set.
        ViewManager.GetInstance().addView(this);
    }

    /// <summary>
    /// Resolves a path relative to this panel's transform. It throws instead of returning null when
    /// the path is absent.
    /// </summary>
    GameObject FindChild(string path)
    {
        return transform.Find(path).gameObject;
    }

    /// <summary>
    /// Runs once. Click handlers are bound to the cached buttons, and the expanded menu positions
    /// are saved before any pack toggle can move them.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_DEFAULT;
        mHideSceneOnShow = false;
        UIEventListener.Get(btn_pack).onClick = onClickPack;
        UIEventListener.Get(btn_jiangli).onClick = onClickReward;
        UIEventListener.Get(btn_haoyou).onClick = OnClickHaoyou;
        UIEventListener.Get(btn_shop).onClick = OnClickShop;
        UIEventListener.Get(btn_onlineReward).onClick = OnClickOnlineReward;
        UIEventListener.Get(btn_youjian).onClick = OnClickMail;
        UIEventListener.Get(btn_tujian).onClick = OnClickTujian;
        UIEventListener.Get(btn_head).onClick = OnClickHead;
        UIEventListener.Get(btn_activity).onClick = OnClickActivity;
        UIEventListener.Get(btn_baoguo).onClick = OnClickBaoguo;
        UIEventListener.Get(btn_chat).onClick = OnClickChat;
        UIEventListener.Get(m_vip_level).onClick = OnClickVip;
        UIEventListener.Get(btn_wujiang).onClick = OnClickHeros;
        UIEventListener.Get(btn_buzhen).onClick = OnClickFormation;
        UIEventListener.Get(btn_zhuangbei).onClick = OnClickJunbei;
        UIEventListener.Get(btn_dailyTask).onClick = OnClickDailyTask;
        UIEventListener.Get(btn_zhuanpan).onClick = OnClickZhuanpan;
        UIEventListener.Get(btn_wanted).onClick = OnClickWanted;
        UIEventListener.Get(btn_chongzhi).onClick = OnClickChargeActivity;
        UIEventListener.Get(btn_jialin).onClick = OnClickConsumeActivity;
        UIEventListener.Get(btn_xiulian).onClick = OnClickXiulianActivity;
        UIEventListener.Get(btn_buy_money).onClick = OnClickBuyMoney;
        UIEventListener.Get(btn_buy_yuanbao).onClick = OnClickBuyYuanbao;
        UIEventListener.Get(btn_zhanyi).onClick = OnClickChapter;
        UIEventListener.Get(btn_shouchong).onClick = OnClickShouchong;
        UIEventListener.Get(btn_yueka).onClick = OnClickYueka;

        // These positions must be captured while the menus are still expanded (mMenuShown starts
        // true). If taken after a collapse, the stub positions would become the expanded target.
        mBottomPartPos = m_bottom.transform.localPosition;
        mRightPartPos = m_right.transform.localPosition;
        // 记录下提示
        hintDic.Add(HintType.CuXiaoHint, m_cuXiaoHint);
        hintDic.Add(HintType.FriendHint, m_friendHint);
        hintDic.Add(HintType.RewardHint, m_rewardHint);
        hintDic.Add(HintType.MailHint, m_mailHint);
        hintDic.Add(HintType.OnlineRewardHint, m_zaixianHint);
        hintDic.Add(HintType.ActivityHint, m_activity_hint);
        hintDic.Add(HintType.Pack, m_baoguoHint);
        hintDic.Add(HintType.Equip, m_zhuangbeiHint);
        hintDic.Add(HintType.Wanted, m_wantedHint);
        hintDic.Add(HintType.ZhuanPan, m_zhuanPanHint);
        hintDic.Add(HintType.MissionHint, m_taskHint);
        hintDic.Add(HintType.Chongzhisongli, m_chongzhiHint);
        hintDic.Add(HintType.Xingyunjialin, m_jialinHint);
        hintDic.Add(HintType.Xiuliandashi, m_xiulianHint);
        
        // While SystemPanel is visible the whole m_ui subtree is hidden and then restored.
        // onDestroy removes both listeners.
        ViewManager.GetInstance().AddOnShowEvent<SystemPanel>(OnSystemPanelShow);
        ViewManager.GetInstance().AddOnHideEvent<SystemPanel>(OnSystemPanelHide);
        Singleton<MainPanelRedirectMgr>.Instance.Init();
    }

    /// <summary>
    /// Removes the ViewManager listeners, including the ChatPanel hide listener in case the panel
    /// dies while chat is open. It then calls onHide so every static event subscription from onShow
    /// is dropped too.
    /// </summary>
    protected override void onDestroy()
    {
        ViewManager.GetInstance().RemoveOnShowEvent(typeof(SystemPanel), OnSystemPanelShow);
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(SystemPanel), OnSystemPanelHide);
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(ChatPanel), OnChatPanelHide);
        onHide();
    }

    /// <summary>
    /// Order matters here. Scene hints must be registered in hintDic before the UpdateHint calls
    /// below, or those calls would find no entry. Event handlers are attached before the first
    /// refresh. The method may return early, after hints are set, when the function-activation hook
    /// is set.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<PlatformMgr>.Instance.ShowPlatformToolbar();
        // Found by name on each show. If it is missing, only an error is logged, and onHide's null
        // check then skips disabling it.
        mMainCamera = GameObject.Find("Main Camera");
        if (mMainCamera == null)
        {
            Debug.LogError("Main Camera is null");
        }
        else
        {
            mMainCamera.GetComponent<Camera>().enabled = true;
            mMainCamera.GetComponent<UICamera>().enabled = true;
            mAdvancedEffects = GameObject.Find("m_advanced_effects");
        }

        // GameObject.Find only returns active objects. A scene hint that is inactive at this
        // moment is not registered by this show; any entry from an earlier show stays in hintDic.
        m_exchange_hint = GameObject.Find("m_exchange_hint_s");
        if (m_exchange_hint != null)
        {
            hintDic[HintType.Exchange] = m_exchange_hint;
        }

        m_search_hint = GameObject.Find("m_search_hint_s");
        if (m_search_hint != null)
        {
            hintDic[HintType.SearchHint] = m_search_hint;
        }
        
        m_mine_hint_s = GameObject.Find("m_mine_hint_s");
        if (m_mine_hint_s != null)
        {
            hintDic[HintType.MineHintScene] = m_mine_hint_s;
        }

        ViewManager.GetInstance().ClearShowChains();
        Singleton<AudioMgr>.Instance.PlayUIAppear();
        m_ui.SetActive(true);
        // Same rule as OnChatNewChanged: the dot shows if either the union or the world channel
        // has unread chat.
        m_chat_new.SetActive(Singleton<ChatMgr>.Instance.HasNewChatUnion || Singleton<ChatMgr>.Instance.HasNewChatWorld);
        // Shows or hides the three routine-activity buttons before the activity start and end
        // events are attached, so the buttons are right even if no event fires.
        OnUpdateRoutineActivities();

        // Each += here has a matching -= in onHide, so showing and hiding in turn leaves one
        // handler per event.
        RoleEvent.updateHint += UpdateHint;
        RoleEvent.levelChanged += OnLevelChanged;
        RoleEvent.expChanged += OnExpChanged;
        RoleEvent.foodChanged += OnFoodChanged;
        RoleEvent.nailiChanged += OnNailiChanged;
        RoleEvent.moneyChanged += OnMoneyChanged;
        RoleEvent.yuanbaoChanged += OnYuanbaoChanged;
        ChatEvent.OnChatNewChanged += OnChatNewChanged;
        OnlineRewardEvent.onRewardChanged += OnOnlineRewardChanged;
        OnlineRewardEvent.onRemainTimeChanged += OnRemainTimeChanged;

        RoutineActivityEvent.OnActivityStart += OnUpdateRoutineActivities;
        RoutineActivityEvent.OnActivityEnd += OnUpdateRoutineActivities;
        RoutineActivityEvent.OnUpdateXingyunjialinHint += OnUpdateXingyunjialinHint;
        RoutineActivityEvent.OnUpdateXiuliandashiHint += OnUpdateXiuliandashiHint;
        RoutineActivityEvent.OnUpdateChongzhisongliHint += OnUpdateChongzhisongliHint;

        // Rebinds the clickable objects that live in the scene; each is bound only if
        // GameObject.Find returns it.
        initButtonsInScene();

        // Fills level, exp, gold, food, naili, yuanbao, name, head icon and VIP icon from current
        // state. Later event handlers only keep these in sync.
        fillRoleInfo();
        UpdateHint(HintType.FriendHint, Singleton<FriendMgr>.Instance.ShowNotify());
        UpdateHint(HintType.SearchHint, Singleton<HeroSearchMgr>.Instance.HasFreeSearch());
        // Unlike the other hints, this one is not set directly. TaskMgr is asked to refresh it;
        // whether that arrives through RoleEvent.updateHint is not visible here.
        Singleton<TaskMgr>.Instance.UpdateRewardHint();
        // The shop's red dot is always cleared when the main panel shows.
        UpdateHint(HintType.CuXiaoHint, false);

        UpdateHint(HintType.OnlineRewardHint, Singleton<OnlineRewardMgr>.Instance.CanGetReward);
        UpdateHint(HintType.ActivityHint, Singleton<ActivityMgr>.Instance.ShowHint());
        int newbieRewardCount = Singleton<TaskMgr>.Instance.CanAcceptNewbieRewardCount;
        UpdateHint(HintType.MainNewbieHint, newbieRewardCount > 0);
        UpdateHint(HintType.MissionHint, Singleton<TaskMgr>.Instance.HasMission());
        UpdateHint(HintType.Chongzhisongli, Singleton<RoutineActivityMgr>.Instance.CanGetChongzhisongliRewardOrBonus());
        UpdateHint(HintType.Xingyunjialin, Singleton<RoutineActivityMgr>.Instance.CanGetXingyunjialinReward());
        UpdateHint(HintType.Xiuliandashi, Singleton<RoutineActivityMgr>.Instance.CanGetXiuliandashiReward());
        UpdateHint(HintType.MineHint, Singleton<MineMgr>.Instance.IsHintAvailable());
        UpdateHint(HintType.MineHintScene, Singleton<MineMgr>.Instance.IsHintAvailable());
        // Runs after FriendHint and before Equip's UpdateHint, but UpdateMenuHint queries
        // FriendMgr and ItemMgr itself, so it does not depend on these dots.
        UpdateMenuHint();
        int count = Singleton<MailMgr>.Instance.GetUnReadMailCount();
        UpdateHint(HintType.MailHint, count > 0);
        
        UpdateHint(HintType.Pack, Singleton<ItemMgr>.Instance.HasGiftToUse());
        int equipNum = Singleton<ItemMgr>.Instance.CanComposeEquipNum();
        UpdateHint(HintType.Equip, equipNum > 0);
        // Passes false to CheckExchangeLimit when only computing the dot; OnClickExchange passes
        // true on click.
        UpdateHint(HintType.Exchange, !Singleton<ExchangeMgr>.Instance.IsBrowsed && Singleton<FunctionActivateMgr>.Instance.CheckExchangeLimit(false));
        // Makes this panel's object NGUI's generic event handler, so it receives copies of UI
        // events while shown.
        UICamera.genericEventHandler = gameObject;

        // If any handler is attached to OnOpenMain, it is invoked and the rest is skipped for this
        // show. The online-reward, wanted, zhuanpan, month-card and first-recharge parts are then
        // not refreshed, and neither grid is repositioned.
        if (FunctionActivateEvent.OnOpenMain != null)
        {
            FunctionActivateEvent.OnOpenMain();
            return;
        }

        btn_onlineReward.SetActive(Singleton<OnlineRewardMgr>.Instance.HaveOnlineReward);
        // The countdown label is filled only when the button is visible. Later ticks arrive
        // through onRemainTimeChanged.
        if (btn_onlineReward.activeSelf)
        {
            OnRemainTimeChanged();
        }

        btn_wanted.SetActive(!Singleton<WantedMgr>.Instance.IsOver);
        UpdateHint(HintType.Wanted, Singleton<WantedMgr>.Instance.ShowHint());
        UpdateHint(HintType.ZhuanPan, Singleton<ZhuanPanMgr>.Instance.FreeTime > 0);

        // The month-card button shows only when GetYueKaDayLeft returns zero or less.
        btn_yueka.SetActive(Singleton<ShopMgr>.Instance.GetYueKaDayLeft() <= 0);
        // Buttons in both icon grids were just shown or hidden, so each UIGrid re-lays its
        // children with Reposition.
        m_icon_list1.GetComponent<UIGrid>().Reposition();

        btn_shouchong.SetActive(Singleton<ActivityMgr>.Instance.IsFirstRechargeAvailable);
        m_icon_list2.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// These buttons belong to the scene, not the panel, so they are found by name on every show. A
    /// missing one is skipped because the implicit bool check on a Unity object is false for null.
    /// Rebinding replaces onClick instead of adding, so repeated shows leave one handler each.
    /// </summary>
    private void initButtonsInScene()
    {
        var btn_juntuan_s = GameObject.Find("btn_juntuan_s");
        var btn_zhanyi_s = GameObject.Find("btn_zhanyi_s");
        var btn_jingjichang_s = GameObject.Find("btn_jingjichang_s");
        var btn_shilian_s = GameObject.Find("btn_shilian_s");
        var btn_xunjiang_s = GameObject.Find("btn_xunjiang_s");
        var btn_shangdian_s = GameObject.Find("btn_shangdian_s");
        var btn_rank_s = GameObject.Find("btn_rank_s");
        var btn_wujiang_s = GameObject.Find("btn_wujiang_s");
        var btnSearch_s = GameObject.Find("btn_mine_s");

        if (btn_juntuan_s) UIEventListener.Get(btn_juntuan_s).onClick = OnClickJuntuan;
        if (btn_zhanyi_s) UIEventListener.Get(btn_zhanyi_s).onClick = OnClickChapter;
        if (btn_jingjichang_s) UIEventListener.Get(btn_jingjichang_s).onClick = OnClickArena;
        if (btn_shilian_s) UIEventListener.Get(btn_shilian_s).onClick = OnClickShilian;
        if (btn_xunjiang_s) UIEventListener.Get(btn_xunjiang_s).onClick = OnClickSearchHero;
        if (btn_shangdian_s) UIEventListener.Get(btn_shangdian_s).onClick = OnClickExchange;
        if (btn_rank_s) UIEventListener.Get(btn_rank_s).onClick = OnClickRank;
        if (btn_wujiang_s) UIEventListener.Get(btn_wujiang_s).onClick = OnClickHeros;
        // The object named btn_mine_s is held in btnSearch_s but opens the mine through
        // OnClickMine.
        if (btnSearch_s) UIEventListener.Get(btnSearch_s).onClick = OnClickMine;
    }

    /// <summary>
    /// Also reached from onDestroy. The camera check makes it safe to call when onShow never found
    /// a camera.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        Singleton<PlatformMgr>.Instance.HidePlatformToolbar();
        // The implicit bool also treats a destroyed camera object as absent.
        if (mMainCamera)
        {
            var cameraComponent = mMainCamera.GetComponent<Camera>();
            cameraComponent.enabled = false;
            var uiCameraComponent = mMainCamera.GetComponent<UICamera>();
            uiCameraComponent.enabled = false;
        }
        RoleEvent.updateHint -= UpdateHint;
        RoleEvent.levelChanged -= OnLevelChanged;
        RoleEvent.expChanged -= OnExpChanged;
        RoleEvent.foodChanged -= OnFoodChanged;
        RoleEvent.moneyChanged -= OnMoneyChanged;
        RoleEvent.yuanbaoChanged -= OnYuanbaoChanged;
        OnlineRewardEvent.onRewardChanged -= OnOnlineRewardChanged;
        OnlineRewardEvent.onRemainTimeChanged -= OnRemainTimeChanged;

        RoleEvent.nailiChanged -= OnNailiChanged;
        ChatEvent.OnChatNewChanged -= OnChatNewChanged;
        RoutineActivityEvent.OnActivityStart -= OnUpdateRoutineActivities;
        RoutineActivityEvent.OnActivityEnd -= OnUpdateRoutineActivities;
        RoutineActivityEvent.OnUpdateXingyunjialinHint -= OnUpdateXingyunjialinHint;
        RoutineActivityEvent.OnUpdateXiuliandashiHint -= OnUpdateXiuliandashiHint;
        RoutineActivityEvent.OnUpdateChongzhisongliHint -= OnUpdateChongzhisongliHint;
    }

    /// <summary>
    /// Requires GetHero to return a hero for the main hero id from FormationMgr, and config entries
    /// for its model and the VIP level; the code does not check any of them for null.
    /// </summary>
    void fillRoleInfo()
    {
        // Concatenating with string.Empty turns the int level into its text form.
        View.SetLabelText(txt_lv, Singleton<RoleMgr>.Instance.Level + string.Empty);
        OnExpChanged(Singleton<RoleMgr>.Instance.Exp);
        View.SetLabelText(txt_gold, RoleMgr.GetMoneyText());
        OnFoodChanged(Singleton<RoleMgr>.Instance.Food);
        OnNailiChanged(Singleton<RoleMgr>.Instance.Naili);
        View.SetLabelText(txt_gem, Singleton<RoleMgr>.Instance.Yuanbao.ToString());
        View.SetLabelText(txt_role_name, Singleton<RoleMgr>.Instance.RoleName);
        HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(Singleton<FormationMgr>.Instance.GetMainHeroId());
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroInfo.Cfg.modelId);
        View.SetUISpriteName(m_role_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);

        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        View.SetUISpriteName(m_vip_level, vipCfg.iconAtlas, vipCfg.iconSprite);
    }

    /// <summary>
    /// The arguments passed to ShowChildView differ between handlers here; their meaning is defined
    /// by View, not in this file.
    /// </summary>
    void OnClickHeros(GameObject go)
    {
        PlayClick();
        this.ShowChildView<HeroPanel>(0, null, false);
    }

    void OnClickSearchHero(GameObject go)
    {
        PlayClick();
        this.ShowChildView<HeroSearchPanel>(50, null, true);
    }

    void OnClickFormation(GameObject go)
    {
        PlayClick();
        this.ShowChildView<FormationPanel>();
    }

    /// <summary>
    /// Below Consts.JOIN_JUN_TUAN_LEVEL an alert is shown and nothing opens. Otherwise a role
    /// outside any jun tuan gets JunTuanMainPanel and a member gets JunTuanPanel.
    /// </summary>
    void OnClickJuntuan(GameObject go)
    {
        PlayClick();
        if (Singleton<RoleMgr>.Instance.Level < Consts.JOIN_JUN_TUAN_LEVEL)
        {
            AlertBox.Show(OPEN_JUN_TUAN_TIP, Consts.JOIN_JUN_TUAN_LEVEL);
            return;
        }
        if (!Singleton<JunTuanMgr>.Instance.IsInJunTuan)
        {
            this.ShowChildView<JunTuanMainPanel>();
        }
        else
        {
            this.ShowChildView<JunTuanPanel>();
        }
    }

    void OnClickChapter(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ZhanyiPanel>();
    }

    void OnClickShop(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ShopPanel>();
    }

    void OnClickOnlineReward(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowModalView<OnlineRewardPanel>();
    }

    void OnClickArena(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ArenaPanel>();
    }

    /// <summary>
    /// Unlike most handlers, this one plays no click sound.
    /// </summary>
    void onClickReward(GameObject go)
    {
        this.ShowChildView<RewardPanel>(-1,null,true);
    }

    /// <summary>
    /// Toggles the menu. Expanding springs m_bottom and m_right back to their onInit positions at
    /// strength 15, turns the gear to 45 degrees in 0.2 s and starts the button bounce. Collapsing
    /// springs both to their stub positions and turns the gear to -90 degrees. In both cases the
    /// summary hint is updated afterwards.
    /// </summary>
    void onClickPack(GameObject go)
    {
        PlayClick();
        mMenuShown = !mMenuShown;
        if (mMenuShown)
        {
            SpringPosition.Begin(m_bottom, mBottomPartPos, 15f);
            SpringPosition.Begin(m_right, mRightPartPos, 15f);
            TweenRotation.Begin(m_PackGear, 0.2f, Quaternion.Euler(0f, 0f, 45f));
            StartCoroutine(unpackButtonAnim());
        }
        else
        {
            SpringPosition.Begin(m_bottom, m_bottomStub.transform.localPosition, 15f);
            SpringPosition.Begin(m_right, m_rightStub.transform.localPosition, 15f);
            TweenRotation.Begin(m_PackGear, 0.2f, Quaternion.Euler(0f, 0f, -90f));
        }
        // DelayUpdateMenuHint waits when collapsing, so the summary dot appears after the 0.2 s
        // gear turn rather than during the slide.
        StartCoroutine(DelayUpdateMenuHint());
    }

    /// <summary>
    /// Staggered bounce after expansion. It waits 0.15 s, then pushes each button out for 0.1 s:
    /// bottom button i by -15*(i+1) on x and right button i by 15*(i+1) on y. For example, bottom
    /// button 0 moves to x=-15 and button 2 to x=-45. Each then returns to zero, and after another
    /// 0.1 s is pinned at zero with its TweenPosition removed.
    /// </summary>
    IEnumerator unpackButtonAnim()
    {
        yield return new WaitForSeconds(0.15f);
        for (var i = 0; i < m_bottom_buttons.Length; ++i)
        {
            var tweenPosition = TweenPosition.Begin(m_bottom_buttons[i], 0.1f, new Vector3(-15f * (i + 1), 0f, 0f));
            // Style.Once makes each tween play a single time instead of looping or ping-ponging.
            tweenPosition.style = UITweener.Style.Once;
        }
        for (var i = 0; i < m_right_buttons.Length; ++i)
        {
            var tweenPosition = TweenPosition.Begin(m_right_buttons[i], 0.1f, new Vector3(0f, 15f * (i + 1), 0f));
            tweenPosition.style = UITweener.Style.Once;
        }
        yield return new WaitForSeconds(0.1f);
        for (var i = 0; i < m_bottom_buttons.Length; ++i)
        {
            var tweenPosition = TweenPosition.Begin(m_bottom_buttons[i], 0.1f, Vector3.zero);
            tweenPosition.style = UITweener.Style.Once;
        }
        for (var i = 0; i < m_right_buttons.Length; ++i)
        {
            var tweenPosition = TweenPosition.Begin(m_right_buttons[i], 0.1f, Vector3.zero);
            tweenPosition.style = UITweener.Style.Once;
        }
        yield return new WaitForSeconds(0.1f);
        // Pinning each position to zero after the last tween leaves every button exactly at its
        // resting place. Removing the component means no TweenPosition stays on the buttons
        // between toggles.
        for (var i = 0; i < m_bottom_buttons.Length; ++i)
        {
            m_bottom_buttons[i].transform.localPosition = new Vector3(0, 0, 0);
            DestroyImmediate(m_bottom_buttons[i].GetComponent<TweenPosition>());
        }
        for (var i = 0; i < m_right_buttons.Length; ++i)
        {
            m_right_buttons[i].transform.localPosition = new Vector3(0, 0, 0);
            DestroyImmediate(m_right_buttons[i].GetComponent<TweenPosition>());
        }
    }

    void OnClickJunbei(GameObject go)
    {
        PlayClick();
        this.ShowChildView<EquipMainPanel>();
    }

    void OnClickRank(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowModalView<RankPanel>();
    }

    void OnClickDailyTask(GameObject go)
    {
        PlayClick();
        this.ShowChildView<MissionPanel>();
    }

    /// <summary>
    /// The level gate reads entry 1 of LuckyDropCfg. If the role's level is lower, an alert shows
    /// the required level and the modal does not open.
    /// </summary>
    void OnClickZhuanpan(GameObject go)
    {
        PlayClick();

        LuckyDropCfg cfg = LuckyDropCfg.Get(1);
        if (Singleton<RoleMgr>.Instance.Level < cfg.level)
        {
            AlertBox.Show(TXT_LEVEL_NOT_REACH_LUCKYDROP_NEED, cfg.level);
            return;
        }
        ViewManager.GetInstance().ShowModalView<ZhuanPanPanel>();
    }

    void OnClickHaoyou(GameObject go)
    {
        PlayClick();
        this.ShowChildView<FriendPanel>();
    }

    /// <summary>
    /// Single path for toggling every red dot. A hint type with no entry in hintDic is ignored,
    /// which happens for types never registered and for scene hints not found in onShow.
    /// </summary>
    void UpdateHint(HintType hintType, bool show)
    {
        // 此处从hintdic中获取有多次查询的动作，为降低查询，先存着。
        GameObject go = null;
        if (hintDic.TryGetValue(hintType, out go))
        {
            go.SetActive(show);
        }
    }

    /// <summary>
    /// Both calls ignore their argument because the handlers read RoleMgr directly; they refresh
    /// the food and money labels when the level changes. The mine and exchange dots are rechecked
    /// here as well.
    /// </summary>
    void OnLevelChanged(int v)
    {
        txt_lv.GetComponent<UILabel>().text = v.ToString();
        OnFoodChanged(0);
        OnMoneyChanged(0);

        // On level change the scene mine dot depends on whether ListRobbedInfo has entries, while
        // onShow uses IsHintAvailable.
        UpdateHint(HintType.MineHintScene, Singleton<MineMgr>.Instance.ListRobbedInfo.Count > 0);
        UpdateHint(HintType.Exchange, !Singleton<ExchangeMgr>.Instance.IsBrowsed && Singleton<FunctionActivateMgr>.Instance.CheckExchangeLimit(false));
    }

    /// <summary>
    /// The parameter is unused; everything comes from RoleMgr. The percentage uses integer math:
    /// Exp 37 and ExpMax 150 give 3700/150 = 24, shown as "24%". With ExpMax 0 the label is empty,
    /// but the bar is still given both raw values.
    /// </summary>
    void OnExpChanged(int v)
    {
        View.SetLabelText(txt_exp, Singleton<RoleMgr>.Instance.ExpMax > 0 ? (Singleton<RoleMgr>.Instance.Exp * 100 / Singleton<RoleMgr>.Instance.ExpMax) + "%" : string.Empty);
        View.SetProgressBar(pgsb_exp, Singleton<RoleMgr>.Instance.Exp, Singleton<RoleMgr>.Instance.ExpMax);
    }

    /// <summary>
    /// Shows "food/max" and a bar fraction in float. For example, Food 30 and FoodMax 120 show
    /// "30/120" with the bar at 0.25. The argument is unused, which is why OnLevelChanged can pass
    /// 0.
    /// </summary>
    void OnFoodChanged(int v)
    {
        View.SetLabelText(txt_food, Singleton<RoleMgr>.Instance.Food + "/" + Singleton<RoleMgr>.Instance.FoodMax);
        View.SetProgressBar(pgsb_food, (float)Singleton<RoleMgr>.Instance.Food / (float)Singleton<RoleMgr>.Instance.FoodMax);
    }

    /// <summary>
    /// Same pattern as food for naili: "naili/max" text in txt_junling and the float ratio on
    /// pgsb_junling.
    /// </summary>
    void OnNailiChanged(int naili)
    {
        View.SetLabelText(txt_junling, Singleton<RoleMgr>.Instance.Naili + "/" + Singleton<RoleMgr>.Instance.NailiMax);
        View.SetProgressBar(pgsb_junling, (float)Singleton<RoleMgr>.Instance.Naili / (float)Singleton<RoleMgr>.Instance.NailiMax);
    }

    void OnChatNewChanged()
    {
        m_chat_new.SetActive(Singleton<ChatMgr>.Instance.HasNewChatUnion || Singleton<ChatMgr>.Instance.HasNewChatWorld);
    }


    /// <summary>
    /// Only shows or hides the button. The countdown text is updated separately by
    /// OnRemainTimeChanged.
    /// </summary>
    void OnOnlineRewardChanged()
    {
        btn_onlineReward.SetActive(Singleton<OnlineRewardMgr>.Instance.HaveOnlineReward);
    }

    /// <summary>
    /// At zero or below, the label shows message 319 in green. Otherwise it shows the remaining
    /// time formatted by Utils.GetTimeString in red.
    /// </summary>
    void OnRemainTimeChanged()
    {
        int remainTime = Singleton<OnlineRewardMgr>.Instance.RemainTime;
        View.SetLabelText(txt_onlineRewardTime, (remainTime <= 0) ? Utils.GetString(319) : Utils.GetTimeString(remainTime));
        View.SetLabelColor(txt_onlineRewardTime, (remainTime <= 0) ? Color.green : Color.red);
    }

    /// <summary>
    /// Ignores the value and formats gold through RoleMgr.GetMoneyText, so this label and
    /// fillRoleInfo always use the same format.
    /// </summary>
    void OnMoneyChanged(long v)
    {
        View.SetLabelText(txt_gold, RoleMgr.GetMoneyText());
    }

    /// <summary>
    /// Unlike the gold label, the event's value is shown directly instead of re-reading RoleMgr.
    /// </summary>
    void OnYuanbaoChanged(int v)
    {
        View.SetLabelText(txt_gem, v.ToString());
    }

    void OnClickMail(GameObject go)
    {
        PlayClick();
        this.ShowChildView<MailPanel>();
    }

    void OnClickTujian(GameObject go)
    {
        PlayClick();
        this.ShowChildView<AlbumPanel>();
    }

    void OnClickNewbieReward(GameObject go)
    {
        this.ShowChildView<RewardPanel>(-1,3);
    }

    /// <summary>
    /// The Type argument is unused. Any SystemPanel show hides the whole panel UI, and the matching
    /// hide brings it back.
    /// </summary>
    void OnSystemPanelShow(System.Type type)
    {
        m_ui.SetActive(false);
    }

    void OnSystemPanelHide(System.Type type)
    {
        m_ui.SetActive(true);
    }

    void OnClickHead(GameObject go)
    {
        PlayClick();
        this.ShowChildView<RoleInfoPanel>();
    }

    void OnClickActivity(GameObject go)
    {
        this.ShowChildView<ActivityPanel>();
    }

    void OnClickBaoguo(GameObject go)
    {
        PlayClick();
        this.ShowChildView<PackagePanel>();
    }

    /// <summary>
    /// The hide listener is added before ChatPanel opens, and the chat button is hidden while chat
    /// is shown. OnChatPanelHide removes the listener and restores the button, so each chat session
    /// has one listener.
    /// </summary>
    void OnClickChat(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().AddOnHideEvent<ChatPanel>(OnChatPanelHide);
        btn_chat.SetActive(false);
        ViewManager.GetInstance().ShowModalView<ChatPanel>();
    }

    /// <summary>
    /// If CheckTrialLimit(true) fails, nothing happens. On success this panel hides itself and
    /// TrialPanel opens as a separate view instead of a child view.
    /// </summary>
    void OnClickShilian(GameObject go)
    {
        PlayClick();
        if (!Singleton<FunctionActivateMgr>.Instance.CheckTrialLimit(true))
        {
            return;
        }
        Hide();
        ViewManager.GetInstance().ShowView<TrialPanel>();
    }

    void OnClickExchange(GameObject go)
    {
        PlayClick();
        if (!Singleton<FunctionActivateMgr>.Instance.CheckExchangeLimit(true))
        {
            return;
        }
        this.ShowChildView<ExchangePanel>();
    }

    void OnClickVip(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ShopPanel>();
    }

    void OnChatPanelHide(System.Type type)
    {
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(ChatPanel), OnChatPanelHide);
        btn_chat.SetActive(true);
    }

    void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    /// <summary>
    /// Changes the menu state from outside the panel. It does nothing when no MainPanel exists or
    /// the menu is already in the requested state. Otherwise it runs the same toggle as a pack
    /// click, with a null sender that onClickPack never reads, so the click sound and animations
    /// play too.
    /// </summary>
    public static void SetBottomMenuVisible(bool visible)
    {
        MainPanel panel = ViewManager.GetInstance().GetView<MainPanel>();
        if (panel == null || panel.mMenuShown == visible)
        {
            return;
        }
        panel.onClickPack(null);
    }

    /// <summary>
    /// The summary dot stands in for hints on buttons hidden by the collapsed menu: the friend hint
    /// under m_right and the equip hint under m_bottom. While expanded it is always off.
    /// </summary>
    void UpdateMenuHint()
    {
        if (mMenuShown)
        {
            m_menuHint.gameObject.SetActive(false);
        }
        else if (Singleton<FriendMgr>.Instance.ShowNotify() || Singleton<ItemMgr>.Instance.CanComposeEquipNum() > 0)
        {
            m_menuHint.gameObject.SetActive(true);
        }
        else
        {
            m_menuHint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When the menu is collapsed it waits 0.2 s, the length of the gear rotation, before deciding.
    /// When expanded it updates at once, which hides the dot.
    /// </summary>
    IEnumerator DelayUpdateMenuHint()
    {
        if (!mMenuShown)
        {
            yield return new WaitForSeconds(0.2f);
        }
        UpdateMenuHint();
    }

    private void OnClickWanted(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowModalView<WantedPanel>();
    }

    private void OnClickChargeActivity(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ChongzhiSongliPanel>();
    }

    private void OnClickConsumeActivity(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowModalView<XingyunJialinPanel>();
    }

    private void OnClickXiulianActivity(GameObject go)
    {
        PlayClick();
        this.ShowChildView<XiulianDashiPanel>();
    }

    /// <summary>
    /// Each button follows its activity's isOpen flag. Runs on show and whenever an activity starts
    /// or ends; the icon grid is not repositioned here.
    /// </summary>
    private void OnUpdateRoutineActivities()
    {
        btn_chongzhi.SetActive(Singleton<RoutineActivityMgr>.Instance.Chongzhisongli.isOpen);
        btn_jialin.SetActive(Singleton<RoutineActivityMgr>.Instance.Xingyunjialin.isOpen);
        btn_xiulian.SetActive(Singleton<RoutineActivityMgr>.Instance.Xiuliandashi.isOpen);
    }

    private void OnClickBuyMoney(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowModalView<DianJinPanel>();
    }

    private void OnClickBuyYuanbao(GameObject go)
    {
        PlayClick();
        // Opens the shop straight on its YuanBao page, as a modal child view.
        this.ShowModalChildView<ShopPanel>(100, ShopPanel.PageIndex.YuanBao);
    }

    void OnClickMine(GameObject go)
    {
        PlayClick();
        // CheckMineLimit(true) decides whether the mine opens; on failure the click just returns.
        if (!Singleton<FunctionActivateMgr>.Instance.CheckMineLimit(true))
        {
            return;
        }
        this.ShowChildView<MinePanel>();
    }

    /// <summary>
    /// These three handlers recompute one routine-activity dot each from RoutineActivityMgr when it
    /// raises the matching event.
    /// </summary>
    void OnUpdateXingyunjialinHint()
    {
        UpdateHint(HintType.Xingyunjialin, Singleton<RoutineActivityMgr>.Instance.CanGetXingyunjialinReward());
    }

    void OnUpdateXiuliandashiHint()
    {
        UpdateHint(HintType.Xiuliandashi, Singleton<RoutineActivityMgr>.Instance.CanGetXiuliandashiReward());
    }

    void OnUpdateChongzhisongliHint()
    {
        UpdateHint(HintType.Chongzhisongli, Singleton<RoutineActivityMgr>.Instance.CanGetChongzhisongliRewardOrBonus());
    }

    /// <summary>
    /// First recharge and month card both open ActivityPanel and differ only in the Func page they
    /// pass.
    /// </summary>
    void OnClickShouchong(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ActivityPanel>(-1,ActivityPanel.Func.FirstRecharge);
    }

    void OnClickYueka(GameObject go)
    {
        PlayClick();
        this.ShowChildView<ActivityPanel>(-1, ActivityPanel.Func.MonthCard);
    }
}
