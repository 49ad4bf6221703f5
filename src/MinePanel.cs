/*
 * Runs the mine screen: a main page, the explored enemy mine, a pager over the player's own mines,
 * and popups for rules, mine type, mine choice, the robbed log and rob-token recovery times. Awake
 * finds every widget by path, onInit binds click, drag, drop and press handlers, and onShow
 * subscribes to MineEvent while onHide unsubscribes. For exploring, starting an exploit and giving
 * up an explored mine, the panel only calls MineMgr and switches view when the matching MineEvent
 * arrives. Head edits on the own-mine page change the formation at once and then send it.
 * mCurMyMineIndex picks the mine those handlers edit, and mOperation with mOperationPos decides
 * whether a head click picks a hero or marks the main.
 */
using cfg;
using UnityEngine;
using System.Collections.Generic;
using activity.msg;
using formation.msg;
using battlelogic;

/// <summary>
/// View subclass; each page is a child GameObject toggled with SetActive, and the popups are
/// animated in and out by coroutines started on this component.
/// </summary>
public class MinePanel : View
{
    #region messageid
    /// <summary>
    /// Message ids passed to AlertBox.Show and Utils.GetString; the texts live in the string table,
    /// so only the ids appear here.
    /// </summary>
    const int TXT_EXPLOIT_TIME = 427;
    const int TXT_EFFICENCY = 429;
    const int TXT_NO_MINE_AVAILABLE = 430;
    const int TXT_MY_XXX = 431;
    const int TXT_XX_DE_XX = 432;
    const int TXT_GIVEUP_HINT = 433;
    const int HAVE_SAME_HERO = 305;
    const int AT_LEAST_ONE_HERO = 307;
    const int TXT_NO_MAJOR_SKILL = 136;
    const int TXT_REACH_MINE_NUM_LIMIT = 434;
    const int TXT_ROBBED_LOG_LOSE = 436;
    const int TXT_ROBBED_LOG_WIN = 437;
    const int TXT_NO_HERO_IN_FORMATION = 435;
    const int TXT_NO_ENOUGH_MONEY = 309;
    const int TXT_MINE_EXPOIT_FINISHED = 439;
    const int TXT_GOT_ROB_TOKEN = 440;
    #endregion

    /// <summary>
    /// Set when a hide coroutine for that popup starts and cleared only by the matching show
    /// handler, so repeated close clicks during one hide start just one coroutine.
    /// </summary>
    private bool mHidingMineResult = false;
    private bool mHidingRules = false;
    private bool mHidingSelectMineType = false;
    private bool mHidingSelectMine = false;
    private bool mHidingRobbedLog = false;

    /// <summary>
    /// Mine config id chosen in the select-mine popup, kept between OnClickSelectMine and the later
    /// hero-selection callback that passes it to MineMgr.Exploit.
    /// </summary>
    private int mCurExploitMineTypeId;
    /// <summary>
    /// Index into MineMgr's own-mine list of the mine on screen; the head, drag, drop, set-main and
    /// form handlers all edit the formation at this index.
    /// </summary>
    private int mCurMyMineIndex;
    /// <summary>
    /// Time.realtimeSinceStartup of the last refresh in Update, used to limit countdown redraws to
    /// about once a second.
    /// </summary>
    private float mLastTime = 0;
    /// <summary>
    /// Decides what a head click does; onShow resets it to SelectHero so a reopened panel never
    /// starts in set-main mode.
    /// </summary>
    private Operation mOperation;
    /// <summary>
    /// 1-based slot last chosen by a head click (0 when none), read later by the hero-selection
    /// callback and by OnClickMaskMainSkill.
    /// </summary>
    private int mOperationPos;

    /// <summary>
    /// Widget references below are all assigned in Awake from fixed paths under this transform.
    /// </summary>
    private GameObject btn_check_rules;
    private GameObject btn_rob_token_recovery_info;
    private GameObject txt_rob_token_own;
    private GameObject m_main;
    private GameObject btn_back_main;
    private GameObject btn_exploit;
    private GameObject btn_explore;
    private GameObject m_exploreHint;
    private GameObject btn_my_mines;
    private GameObject txt_mine_num;
    private GameObject m_mainHint;
    private GameObject txt_explore_cost;
    private GameObject m_mine_enemy;
    private GameObject btn_back_mine_enemy;
    private GameObject btn_rob;
    private GameObject btn_re_explore;
    private GameObject m_mine_pic_enemy;
    private GameObject txt_mine_name_single_enemy;
    private GMineFormation m_formation_enemy;
    private GameObject txt_re_explore_cost;
    private GameObject m_icon_hunli_enemy;
    private GameObject m_icon_money_enemy;
    private GameObject txt_can_rob;
    private GameObject txt_money_label_enemy;
    private GameObject txt_efficiency_enemy;
    private GameObject txt_hunli_label_enemy;
    private GameObject txt_left_time_enemy;
    private GameObject txt_zhanli_enemy;
    private GameObject txt_form_enemy;
    private GameObject txt_rob_cost;
    private GameObject txt_mine_name_enemy;
    private GameObject m_recovery_info;
    private GameObject txt_rob_token_buy_times;
    private GameObject txt_rob_token_time_left_one;
    private GameObject txt_rob_token_time_left_all;
    private GameObject m_robbed_log;
    private GameObject btn_close_robbed_log;
    private GameObject btn_get_rob_token;
    private GameObject txt_rob_token_can_get;
    private GameObject scp_robbed_log;
    private GRobbedLogCell m_cell;
    private GameObject m_mine_result;
    private GameObject btn_close_mine_result;
    private GameObject btn_ok_mine_result;
    private GameObject[] m_mine_rewards;
    private GameObject m_mine_rewardsObj;
    private GGeneralRewardGrid grp_reward_1;
    private GGeneralRewardGrid grp_reward_2;
    private GGeneralRewardGrid grp_reward_3;
    private GGeneralRewardGrid grp_reward_4;
    private GGeneralRewardGrid grp_reward_5;
    private GameObject m_rules;
    private GameObject btn_close_rules;
    private GameObject m_my_mines;
    private GameObject btn_back_my_mines;
    private GameObject btn_be_robbed_log;
    private GameObject m_mine_pic_self;
    private GameObject txt_mine_name_single_self;
    private GameObject btn_set_form;
    private GameObject btn_set_main;
    private GameObject txt_money_label_self;
    private GameObject txt_efficiency_self;
    private GameObject txt_hunli_label_self;
    private GameObject m_icon_money_self;
    private GameObject m_icon_hunli_self;
    private GameObject txt_output_self;
    private GameObject txt_left_time_self;
    private GameObject txt_zhanli_self;
    private GameObject txt_form_self;
    private GameObject txt_mine_index;
    private GMineFormation m_formation_self;
    private GameObject m_main_skill;
    private GameObject m_mask_main_skill;
    private GameObject txt_main_skill_desc;
    private GameObject m_myMineHint;
    private GameObject btn_left;
    private GameObject btn_right;
    private GameObject txt_mine_name_self;
    private GameObject m_select_mine_type;
    private GameObject btn_close_select_mine_type;
    private GameObject btn_select_mine_hunli;
    private GameObject txt_name;
    private GameObject btn_select_mine_money;
    private GameObject txt_name_0;
    private GameObject m_select_mine;
    private GameObject btn_close_select_mine;
    private GBtnSelectMine btn_select_mine_1;
    private GBtnSelectMine btn_select_mine_2;
    private GBtnSelectMine btn_select_mine_3;

    /// <summary>
    /// Binds each button to its handler; btn_re_explore shares OnClickExplore with the main explore
    /// button, so re-exploring costs the same as exploring.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_explore).onClick = OnClickExplore;
        UIEventListener.Get(btn_my_mines).onClick = OnClickMyMines;
        UIEventListener.Get(btn_check_rules).onClick = OnClickCheckRules;
        UIEventListener.Get(btn_close_mine_result).onClick = OnClickCloseMineResult;
        UIEventListener.Get(btn_close_rules).onClick = OnClickCloseRules;
        UIEventListener.Get(btn_close_select_mine_type).onClick = OnClickCloseSelectMineType;
        UIEventListener.Get(btn_back_main).onClick = OnClickBackMain;
        UIEventListener.Get(btn_exploit).onClick = OnClickExploit;
        UIEventListener.Get(btn_select_mine_money).onClick = OnClickSelectMineMoney;
        UIEventListener.Get(btn_select_mine_hunli).onClick = OnClickSelectMineHunli;
        UIEventListener.Get(btn_close_select_mine).onClick = OnClickCloseSelectMine;
        UIEventListener.Get(btn_select_mine_1.gameObject).onClick = OnClickSelectMine;
        UIEventListener.Get(btn_select_mine_2.gameObject).onClick = OnClickSelectMine;
        UIEventListener.Get(btn_select_mine_3.gameObject).onClick = OnClickSelectMine;
        UIEventListener.Get(btn_left).onClick = OnClickLeft;
        UIEventListener.Get(btn_right).onClick = OnClickRight;
        UIEventListener.Get(btn_back_my_mines).onClick = OnClickBackMyMines;
        UIEventListener.Get(btn_back_mine_enemy).onClick = OnClickBackMineEnemy;
        UIEventListener.Get(btn_re_explore).onClick = OnClickExplore;
        UIEventListener.Get(btn_rob).onClick = OnClickRob;
        UIEventListener.Get(btn_set_main).onClick = OnClickSetMain;
        UIEventListener.Get(m_mask_main_skill).onClick = OnClickMaskMainSkill;
        UIEventListener.Get(btn_set_form).onClick = OnClickSetForm;

        // Uses onPress instead of onClick, so the recovery popup stays visible only while the
        // button is held.
        UIEventListener.Get(btn_rob_token_recovery_info).onPress = OnPressRobTokenRecoveryInfo;
        UIEventListener.Get(btn_be_robbed_log).onClick = OnClickBeRobbedLog;
        UIEventListener.Get(btn_close_robbed_log).onClick = OnClickCloseRobbedLog;
        UIEventListener.Get(btn_get_rob_token).onClick = OnClickGetRobToken;

        // Only the own-mine formation heads get click, drag, drop and press handlers; enemy heads
        // are display only.
        GMineFormation gForm = m_formation_self.GetComponent<GMineFormation>();
        for (int i = 0; i < gForm.m_heads.Length; ++i)
        {
            UIEventListener.Get(gForm.m_heads[i]).onClick = OnClickHead;
            UIEventListener.Get(gForm.m_heads[i]).onDrag = OnDragHead;
            UIEventListener.Get(gForm.m_heads[i]).onDrop = OnDropHead;
            UIEventListener.Get(gForm.m_heads[i]).onPress = OnPressHead;
        }
    }

    /// <summary>
    /// Drops the FormSetPanel hide callback in case this panel is destroyed while the form screen
    /// is still open.
    /// </summary>
    protected override void onDestroy()
    {
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(FormSetPanel), OnHideFormSet);
    }

    /// <summary>
    /// Fires the open-mine hook only when something is subscribed, since invoking a null delegate
    /// would throw.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (FunctionActivateEvent.OnOpenMine != null)
        {
            FunctionActivateEvent.OnOpenMine();
        }

        // Subscribed with += here and removed with -= in onHide; the two lists must stay matched
        // or a handler would run twice after the next show.
        MineEvent.OnMineExploitStart += OnMineExploitStart;
        MineEvent.OnExploreMine += OnExploreMine;
        MineEvent.OnGiveUpExploredMine += OnGiveUpExploredMine;
        MineEvent.OnSetMineFormation += OnSetMineFormation;
        MineEvent.OnRobTokenChanged += OnRobTokenChanged;
        MineEvent.OnGetAwardRobToken += OnGetAwardRobToken;
        MineEvent.OnMineExploitFinished += OnMineExploitFinished;
        // Every show starts on the main page with all other pages and popups closed, whatever was
        // open when the panel was last hidden.
        m_main.SetActive(true);
        m_my_mines.SetActive(false);
        m_rules.SetActive(false);
        m_mine_result.SetActive(false);
        m_mine_enemy.SetActive(false);
        m_main_skill.SetActive(false);
        m_select_mine_type.SetActive(false);
        m_select_mine.SetActive(false);
        m_robbed_log.SetActive(false);
        m_recovery_info.SetActive(false);

        fillInfo();
        mOperation = Operation.SelectHero;
        // An explored mine left over from before jumps straight to the enemy page, the same way a
        // fresh explore result does.
        if (Singleton<MineMgr>.Instance.IsExploredMineAvailable)
        {
            OnExploreMine();
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        MineEvent.OnMineExploitStart -= OnMineExploitStart;
        MineEvent.OnExploreMine -= OnExploreMine;
        MineEvent.OnGiveUpExploredMine -= OnGiveUpExploredMine;
        MineEvent.OnSetMineFormation -= OnSetMineFormation;
        MineEvent.OnRobTokenChanged -= OnRobTokenChanged;
        MineEvent.OnGetAwardRobToken -= OnGetAwardRobToken;
        MineEvent.OnMineExploitFinished -= OnMineExploitFinished;
    }

    void OnClickBackMain(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Compares money with the price for the current ExploreTimes count; the result comes back
    /// through MineEvent.OnExploreMine, not from this call.
    /// </summary>
    void OnClickExplore(GameObject go)
    {
        if (Singleton<RoleMgr>.Instance.Money < Singleton<ShopMgr>.Instance.GetExplorePrice(Singleton<MineMgr>.Instance.ExploreTimes))
        {
            AlertBox.Show(TXT_NO_ENOUGH_MONEY);
            return;
        }
        Singleton<MineMgr>.Instance.Explore();
    }

    /// <summary>
    /// With no own mines the pager would have nothing to show, so an alert is shown instead of
    /// opening the page.
    /// </summary>
    void OnClickMyMines(GameObject go)
    {
        if (Singleton<MineMgr>.Instance.ListMineInfo.Count == 0)
        {
            AlertBox.Show(TXT_NO_MINE_AVAILABLE);
            return;
        }

        m_main.SetActive(false);
        m_my_mines.SetActive(true);
        fillMyMines(0);
    }

    /// <summary>
    /// Scale is reset to one before the hide coroutine so it starts from full size even if a show
    /// animation was interrupted.
    /// </summary>
    void OnClickCloseMineResult(GameObject go)
    {
        if (mHidingMineResult)
        {
            return;
        }

        m_mine_result.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_mine_result));
        mHidingMineResult = true;
    }

    void OnClickCloseRules(GameObject go)
    {
        if (mHidingRules)
        {
            return;
        }

        m_rules.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_rules));
        mHidingRules = true;
    }

    void OnClickCloseSelectMineType(GameObject go)
    {
        if (mHidingSelectMineType)
        {
            return;
        }

        m_select_mine_type.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_select_mine_type));
        mHidingSelectMineType = true;
    }

    void OnClickCloseSelectMine(GameObject go)
    {
        if (mHidingSelectMine)
        {
            return;
        }

        m_select_mine.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_select_mine));
        mHidingSelectMine = true;
    }

    /// <summary>
    /// Clearing the hiding flag lets the close button work again for this newly shown popup.
    /// </summary>
    void OnClickCheckRules(GameObject go)
    {
        mHidingRules = false;
        m_rules.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_rules));
    }

    /// <summary>
    /// The VIP rights array is indexed by VipRightType; when the current mine count already reaches
    /// the MINE_NUM right, choosing a mine type is refused.
    /// </summary>
    void OnClickExploit(GameObject go)
    {
        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        if (Singleton<MineMgr>.Instance.GetMineNum() >= vipCfg.rights[(int)VipRightType.MINE_NUM])
        {
            AlertBox.Show(TXT_REACH_MINE_NUM_LIMIT);
            return;
        }

        mHidingSelectMineType = false;
        m_select_mine_type.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_select_mine_type));
    }

    /// <summary>
    /// Type 0 matches the money case of the type switches in fillMyMines and fillEnemyMine; the
    /// type popup is simply deactivated rather than animated out.
    /// </summary>
    void OnClickSelectMineMoney(GameObject go)
    {
        fillMineBtns(0);

        mHidingSelectMine = false;
        m_select_mine.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_select_mine));

        m_select_mine_type.SetActive(false);
    }

    /// <summary>
    /// Type 1 matches the hunli case of the type switches in fillMyMines and fillEnemyMine.
    /// </summary>
    void OnClickSelectMineHunli(GameObject go)
    {
        fillMineBtns(1);

        mHidingSelectMine = false;
        m_select_mine.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_select_mine));

        m_select_mine_type.SetActive(false);
    }

    /// <summary>
    /// Fills the three select-mine buttons from the first three ids MineMgr returns for the type;
    /// the list needs at least three entries or the indexer throws.
    /// </summary>
    void fillMineBtns(int mineType)
    {
        List<int> mineIdList = Singleton<MineMgr>.Instance.GetIDListByType(mineType);
        List<GBtnSelectMine> btnList = new List<GBtnSelectMine>();
        btnList.Add(btn_select_mine_1);
        btnList.Add(btn_select_mine_2);
        btnList.Add(btn_select_mine_3);
        for (int i = 0; i < btnList.Count; ++i)
        {
            int mineId = mineIdList[i];
            MineCfg mineCfg = MineCfg.Get(mineId);
            GBtnSelectMine g = btnList[i];
            View.SetLabelText(g.txt_name, mineCfg.name);
            // duration / 3600 is integer division, so for example 7200 gives 2 and 5400 gives 1.
            View.SetLabelText(g.txt_time, Utils.GetString(TXT_EXPLOIT_TIME, mineCfg.duration / 3600));
            View.SetUISpriteName(g.m_mine_res, mineCfg.res);
            // Stores the mine id on the button; OnClickSelectMine reads it back with
            // UIContext.Get<int>, so one handler serves all three buttons.
            UIContext.Attach(g.gameObject, mineId);
        }
    }

    /// <summary>
    /// Builds the hero-picker argument for a new exploit: heroes with TypeId up to EXP_CARD_MAX_ID
    /// or below MINE_EXPLOIT_MIN_HERO_LEVEL are filtered out, and every hero already in any own
    /// mine's troops is marked as exploiting.
    /// </summary>
    void OnClickSelectMine(GameObject go)
    {
        m_select_mine.SetActive(false);

        mCurExploitMineTypeId = UIContext.Get<int>(go);

        HeroSelectArg arg = new HeroSelectArg();
        arg.mode = HeroSelectArg.Mode.Mine;
        arg.includeLocked = true;
        arg.selectMax = Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum();

        arg.filterHeros = new HashSet<long>();
        List<HeroInfo> allHeros = Singleton<HeroMgr>.Instance.getAllList();
        foreach (HeroInfo hero in allHeros)
        {
            if (hero.TypeId <= Consts.EXP_CARD_MAX_ID)
            {
                arg.filterHeros.Add(hero.Id);
            }
            else if (hero.Level < Consts.MINE_EXPLOIT_MIN_HERO_LEVEL)
            {
                arg.filterHeros.Add(hero.Id);
            }
        }

        arg.exploitingHeros = new HashSet<long>();
        foreach (MineInfo mineInfo in Singleton<MineMgr>.Instance.ListMineInfo)
        {
            foreach (Troop troop in mineInfo.formation.troops)
            {
                arg.exploitingHeros.Add(troop.heroId);
            }
        }

        // The picker calls back OnSelectExploitHeroFinished, which reads the picked heroes through
        // HeroSelectPanel.GetAndResetSelected.
        arg.onSelectFinished = OnSelectExploitHeroFinished;

        ViewManager.GetInstance().ShowView<HeroSelectPanel>(param: arg);
    }

    /// <summary>
    /// Rejects a pick in which two heroes share a TypeId: picking types 5, 5 and 9 gives a set of 2
    /// against a list of 3. The duplicate check runs before the empty check.
    /// </summary>
    void OnSelectExploitHeroFinished()
    {
        List<HeroInfo> list = HeroSelectPanel.GetAndResetSelected();
        HashSet<int> set = new HashSet<int>();
        List<long> heroList = new List<long>();
        foreach (HeroInfo info in list)
        {
            heroList.Add(info.Id);
            set.Add(info.TypeId);
        }

        if (set.Count < list.Count)
        {
            AlertBox.Show(HAVE_SAME_HERO);
            return;
        }

        if (list.Count == 0)
        {
            AlertBox.Show(TXT_NO_HERO_IN_FORMATION);
            return;
        }

        // Sends the chosen mine id and a formation built from the hero ids; the page switch
        // happens later in OnMineExploitStart.
        Singleton<MineMgr>.Instance.Exploit(mCurExploitMineTypeId, Singleton<FormationMgr>.Instance.MakeFormation(heroList));
    }

    /// <summary>
    /// Draws one formation slot: a null troop hides the head, an enemy NPC takes name, unit type,
    /// model and quality from NpcCfg and hides the level, and other troops use HeroCfg. Only enemy
    /// heads get an hp bar value.
    /// </summary>
    void fillMineHead(GMineHead gMineHead, Troop troop, bool isEnemy, float hpRatio, bool isNpc)
    {
        if (troop == null)
        {
            gMineHead.m_head.SetActive(false);
            return;
        }
        gMineHead.m_head.SetActive(true);
        HeroModelCfg modelCfg = null;
        BingZhongCfg bingzhongCfg = null;

        gMineHead.txt_hero_level.SetActive(true);
        int quality = -1;
        if (isEnemy)
        {
            if (isNpc)
            {
                gMineHead.txt_hero_level.SetActive(false);

                NpcCfg npcCfg = NpcCfg.Get(troop.heroTypeId);
                View.SetLabelText(gMineHead.txt_hero_name, npcCfg.name);
                bingzhongCfg = BingZhongCfg.Get(npcCfg.bingZhongCfgId);
                modelCfg = HeroModelCfg.Get(npcCfg.modelId);
                quality = npcCfg.quality;
            }
            else
            {
                // A HeroInfo is built from the troop's type, level and evolve level only to read
                // its display name.
                HeroInfo hero = new HeroInfo(troop.heroTypeId, troop.level, troop.evolveLevel);
                View.SetLabelText(gMineHead.txt_hero_name, hero.Name);
                HeroCfg heroCfg = HeroCfg.Get(troop.heroTypeId);
                bingzhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
                modelCfg = HeroModelCfg.Get(heroCfg.modelId);
                View.SetLabelText(gMineHead.txt_hero_level, troop.level.ToString());
                quality = heroCfg.quality;
            }

            View.SetProgressBar(gMineHead.pgsb_hp, hpRatio);
        }
        else
        {
            HeroInfo hero = new HeroInfo(troop.heroTypeId, troop.level, troop.evolveLevel);
            View.SetLabelText(gMineHead.txt_hero_name, hero.Name);
            View.SetLabelText(gMineHead.txt_hero_level, troop.level.ToString());
            gMineHead.txt_hero_level.SetActive(true);
            // Own heads keep their troop attached to the GameObject for later lookups.
            UIContext.Attach(gMineHead.gameObject, troop);
            HeroCfg heroCfg = HeroCfg.Get(troop.heroTypeId);
            bingzhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
            modelCfg = HeroModelCfg.Get(heroCfg.modelId);
            quality = heroCfg.quality;
        }

        // bingzhongCfg and modelCfg are assigned on every branch that reaches here, since the
        // null-troop case has already returned.
        View.SetUISpriteName(gMineHead.m_bingzhong, bingzhongCfg.iconAtlasInBattle, bingzhongCfg.iconSpriteInBattle);
        View.SetUISpriteName(gMineHead.m_head_pic, modelCfg.headAtlas, modelCfg.headSprite);
        View.SetUISpriteName(gMineHead.m_head_frame, HeroMgr.GetHeadFrameName(quality));
        gMineHead.m_main_mark.SetActive(troop.isMain);
    }

    /// <summary>
    /// All heads are cleared first, so slots without a troop stay hidden. Troop positions are
    /// 1-based: position 1 draws into m_heads[0].
    /// </summary>
    void fillMineFormation(GMineFormation gMineFormation, MineInfo mineInfo, bool isEnemy, bool isNpc)
    {
        foreach (GameObject obj in gMineFormation.m_heads)
        {
            GMineHead head = obj.GetComponent<GMineHead>();
            fillMineHead(head, null, isEnemy, 1, isNpc);
        }

        foreach (Troop troop in mineInfo.formation.troops)
        {
            GMineHead head = gMineFormation.m_heads[troop.position - 1].GetComponent<GMineHead>();
            // Enemy hp comes from heroHpPercent looked up by heroTypeId; own heads always pass a
            // full ratio of 1.
            fillMineHead(head, troop, isEnemy, isEnemy ? mineInfo.heroHpPercent[troop.heroTypeId] : 1, isNpc);
        }
    }

    /// <summary>
    /// An index with no mine returns before mCurMyMineIndex changes, so the previous mine stays
    /// current. Switching mines also closes the main-skill popup.
    /// </summary>
    void fillMyMines(int index)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(index);
        if (mineInfo == null)
        {
            return;
        }

        mCurMyMineIndex = index;
        m_main_skill.SetActive(false);

        fillMyMineInfo(mCurMyMineIndex);
        fillMineFormation(m_formation_self.GetComponent<GMineFormation>(), mineInfo, false, false);

        // Left is hidden on the first mine and right on the last one; with 3 mines at index 2 only
        // left shows, and with a single mine neither shows.
        btn_left.SetActive(index != 0);
        btn_right.SetActive(index != Singleton<MineMgr>.Instance.GetMineNum() - 1 && Singleton<MineMgr>.Instance.GetMineNum() > 1);

        MineCfg mineCfg = MineCfg.Get(mineInfo.mineTypeId);
        View.SetLabelText(txt_mine_name_self, Utils.GetString(TXT_MY_XXX) + mineCfg.name);
        View.SetUISpriteName(m_mine_pic_self, mineCfg.res);
        View.SetLabelText(txt_mine_name_single_self, mineCfg.name);
        switch (mineCfg.type)
        {
            case 0: //money
                txt_money_label_self.SetActive(true);
                txt_hunli_label_self.SetActive(false);

                m_icon_money_self.SetActive(true);
                m_icon_hunli_self.SetActive(false);
                break;
            case 1: //hunli
                txt_money_label_self.SetActive(false);
                txt_hunli_label_self.SetActive(true);

                m_icon_money_self.SetActive(false);
                m_icon_hunli_self.SetActive(true);
                break;
            default:
                break;
        }

        // The own-mine hint shows while any award rob tokens are waiting to be collected.
        m_myMineHint.SetActive(Singleton<MineMgr>.Instance.AwardRobToken > 0);
    }

    /// <summary>
    /// Refreshes the parts of a mine that change over time; Update calls it every second, and
    /// pager, head and form changes call it too.
    /// </summary>
    void fillMyMineInfo(int index)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(index);
        if (mineInfo == null)
        {
            return;
        }

        View.SetLabelText(txt_zhanli_self, mineInfo.zhanli.ToString());
        // Adding 0.5 before the int cast rounds a non-negative efficiency to the nearest whole
        // number: 12.4 shows 12 and 12.5 shows 13.
        View.SetLabelText(txt_efficiency_self, Utils.GetString(TXT_EFFICENCY, (int)(mineInfo.outputEfficence + 0.5f)));
        FormationCfg formCfg = FormationCfg.Get(mineInfo.formation.formId);
        View.SetLabelText(txt_form_self, formCfg.name);
        View.SetLabelText(txt_output_self, Singleton<MineMgr>.Instance.GetOutput(mineInfo.mineId).ToString());
        // The expression treats leftTime as milliseconds on the same clock as
        // Time.realtimeSinceStartup: leftTime 125400 at time 100.0 gives 25.4 + 0.5, shown as 25
        // seconds.
        View.SetLabelText(txt_left_time_self, Utils.GetTimeString((int)(mineInfo.leftTime / 1000f - Time.realtimeSinceStartup + 0.5f)));
        // Shows a 1-based position, for example index 0 of 3 mines gives "1/3".
        View.SetLabelText(txt_mine_index, (index + 1) + "/" + Singleton<MineMgr>.Instance.GetMineNum());
    }

    /// <summary>
    /// Runs every frame but redraws at most about once a second, and only the countdowns of
    /// whichever page is visible.
    /// </summary>
    void Update()
    {
        float now = Time.realtimeSinceStartup;
        if (now - mLastTime < 1)
        {
            return;
        }

        mLastTime = now;
        if (m_my_mines.activeSelf)
        {
            fillMyMineInfo(mCurMyMineIndex);
        }
        if (m_mine_enemy.activeSelf)
        {
            fillEnemyMineInfo();
        }
    }

    /// <summary>
    /// Shows the mine at the last index of the list and refreshes the counters; the event is
    /// ignored when MineMgr does not know the id.
    /// </summary>
    void OnMineExploitStart(long mineId)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineById(mineId);
        if (mineInfo == null)
        {
            return;
        }

        m_main.SetActive(false);
        m_my_mines.SetActive(true);
        fillMyMines(Singleton<MineMgr>.Instance.GetMineNum() - 1);

        fillInfo();
    }

    /// <summary>
    /// Clamps to the first mine; when already there the index is unchanged and nothing is redrawn.
    /// </summary>
    void OnClickLeft(GameObject go)
    {
        int index = mCurMyMineIndex - 1;
        if (index < 0)
        {
            index = 0;
        }
        if (index == mCurMyMineIndex)
        {
            return;
        }
        fillMyMines(index);
    }

    /// <summary>
    /// Clamps to the last mine (count - 1); when already there nothing is redrawn.
    /// </summary>
    void OnClickRight(GameObject go)
    {
        int index = mCurMyMineIndex + 1;
        if (index >= Singleton<MineMgr>.Instance.GetMineNum())
        {
            index = Singleton<MineMgr>.Instance.GetMineNum() - 1;
        }
        if (index == mCurMyMineIndex)
        {
            return;
        }
        fillMyMines(index);
    }

    void OnClickBackMyMines(GameObject go)
    {
        m_my_mines.SetActive(false);
        m_main.SetActive(true);
    }

    /// <summary>
    /// Called by MineEvent after an explore and directly by onShow, so it switches to the enemy
    /// page whatever page was showing.
    /// </summary>
    void OnExploreMine()
    {
        m_main.SetActive(false);
        m_mine_enemy.SetActive(true);

        fillEnemyMine();
        fillInfo();
    }

    /// <summary>
    /// Does nothing when no explored mine exists. Draws the static parts of the enemy mine;
    /// fillEnemyMineInfo draws the fields Update keeps refreshing.
    /// </summary>
    void fillEnemyMine()
    {
        ExploredMineInfo exploredInfo = Singleton<MineMgr>.Instance.ExploredMine;
        if (exploredInfo == null)
        {
            return;
        }
        MineInfo mineInfo = exploredInfo.mineInfo;
        MineCfg cfg = MineCfg.Get(mineInfo.mineTypeId);

        fillEnemyMineInfo();
        fillMineFormation(m_formation_enemy.GetComponent<GMineFormation>(), mineInfo, true, exploredInfo.isNpc);

        View.SetUISpriteName(m_mine_pic_enemy, cfg.res);
        View.SetLabelText(txt_mine_name_single_enemy, cfg.name);
        // Title is the owner's role name, a joining string from the table, then the mine name.
        View.SetLabelText(txt_mine_name_enemy, mineInfo.roleName + Utils.GetString(TXT_XX_DE_XX) + cfg.name);

        switch (cfg.type)
        {
            case 0: //money
                txt_money_label_enemy.SetActive(true);
                txt_hunli_label_enemy.SetActive(false);

                m_icon_money_enemy.SetActive(true);
                m_icon_hunli_enemy.SetActive(false);
                break;
            case 1: //hunli
                txt_money_label_enemy.SetActive(false);
                txt_hunli_label_enemy.SetActive(true);

                m_icon_money_enemy.SetActive(false);
                m_icon_hunli_enemy.SetActive(true);
                break;
            default:
                break;
        }
    }

    void fillEnemyMineInfo()
    {
        ExploredMineInfo exploredInfo = Singleton<MineMgr>.Instance.ExploredMine;
        if (exploredInfo == null)
        {
            return;
        }
        MineInfo mineInfo = exploredInfo.mineInfo;
        MineCfg cfg = MineCfg.Get(mineInfo.mineTypeId);

        View.SetLabelText(txt_zhanli_enemy, mineInfo.zhanli.ToString());
        View.SetLabelText(txt_efficiency_enemy, Utils.GetString(TXT_EFFICENCY, (int)(mineInfo.outputEfficence + 0.5f)));
        FormationCfg formCfg = FormationCfg.Get(mineInfo.formation.formId);
        View.SetLabelText(txt_form_enemy, formCfg.name);
        View.SetLabelText(txt_left_time_enemy, Utils.GetTimeString((int)(mineInfo.leftTime / 1000f - Time.realtimeSinceStartup + 0.5f)));
        // robRatio is scaled by 10000: robRatio 1500 with output 2000 gives 300000 / 10000 = 30,
        // plus 0.5, shown as 30.
        View.SetLabelText(txt_can_rob, ((int)(cfg.robRatio * mineInfo.output / 10000f + 0.5f)).ToString());
    }

    /// <summary>
    /// Asks for confirmation first; the page only changes when MineEvent.OnGiveUpExploredMine
    /// fires.
    /// </summary>
    void OnClickBackMineEnemy(GameObject go)
    {
        MessageBox.Show(Utils.GetString(TXT_GIVEUP_HINT), () =>
        {
            Singleton<MineMgr>.Instance.GiveupExploredMine();
        });
    }

    /// <summary>
    /// Ignored unless the enemy page is visible, so a give-up event cannot pull the player off
    /// another page.
    /// </summary>
    void OnGiveUpExploredMine()
    {
        if (!m_mine_enemy.activeSelf)
        {
            return;
        }

        m_mine_enemy.SetActive(false);
        m_main.SetActive(true);
    }

    /// <summary>
    /// Without at least ROB_MINE_TOKEN_CONSUME tokens the buy-token flow opens instead of the hero
    /// picker.
    /// </summary>
    void OnClickRob(GameObject go)
    {
        if (Singleton<MineMgr>.Instance.RobToken < Consts.ROB_MINE_TOKEN_CONSUME)
        {
            Utils.BuyRobToken();
            return;
        }

        // Unlike exploiting, robbing filters out only experience cards, not low-level heroes; the
        // last rob team is preselected and the explored mine's dead heroes are passed to the
        // picker.
        HeroSelectArg arg = new HeroSelectArg();
        arg.mode = HeroSelectArg.Mode.Rob;
        arg.includeLocked = true;
        arg.selectMax = Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum();

        arg.filterHeros = new HashSet<long>();
        List<HeroInfo> allHeros = Singleton<HeroMgr>.Instance.getAllList();
        foreach (HeroInfo hero in allHeros)
        {
            if (hero.TypeId <= Consts.EXP_CARD_MAX_ID)
            {
                arg.filterHeros.Add(hero.Id);
            }
        }
        arg.selectedHeros = new HashSet<long>(Singleton<MineMgr>.Instance.LastRobHeroSet);
        arg.deadHeros = new HashSet<long>(Singleton<MineMgr>.Instance.ExploredMine.deadHeroes);

        arg.onSelectFinished = OnSelectRobHeroFinished;

        ViewManager.GetInstance().ShowView<HeroSelectPanel>(param: arg);
    }

    /// <summary>
    /// Same duplicate-type and empty checks as the exploit callback; the rob itself continues in
    /// OtherFormationPanel, opened as a child view in Rob mode.
    /// </summary>
    void OnSelectRobHeroFinished()
    {
        List<HeroInfo> list = HeroSelectPanel.GetAndResetSelected();
        HashSet<int> set = new HashSet<int>();
        List<long> heroList = new List<long>();
        foreach (HeroInfo info in list)
        {
            heroList.Add(info.Id);
            set.Add(info.TypeId);
        }

        if (set.Count < list.Count)
        {
            AlertBox.Show(HAVE_SAME_HERO);
            return;
        }

        if (list.Count == 0)
        {
            AlertBox.Show(TXT_NO_HERO_IN_FORMATION);
            return;
        }

        OtherFormationPanel.Param param = new OtherFormationPanel.Param();
        param.formation = Singleton<FormationMgr>.Instance.MakeFormation(heroList);
        param.mode = OtherFormationPanel.Param.Mode.Rob;
        ShowChildView<OtherFormationPanel>(param: param);
    }

    /// <summary>
    /// Redraws the shared counters: rob cost, explore price on both the main and enemy pages, owned
    /// tokens against the maximum, and mines left under the VIP limit.
    /// </summary>
    void fillInfo()
    {
        View.SetLabelText(txt_rob_cost, Consts.ROB_MINE_TOKEN_CONSUME.ToString());

        int price = Singleton<ShopMgr>.Instance.GetExplorePrice(Singleton<MineMgr>.Instance.ExploreTimes);
        View.SetLabelText(txt_explore_cost, price.ToString());
        View.SetLabelText(txt_re_explore_cost, price.ToString());
        View.SetLabelText(txt_rob_token_own, Singleton<MineMgr>.Instance.RobToken + "/" + Consts.MAX_ROB_TOKEN);

        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        // Remaining slots are the VIP MINE_NUM right minus current mines: a limit of 3 with 1 mine
        // shows "2/3" and keeps the explore hint on.
        int leftMineNum = vipCfg.rights[(int)VipRightType.MINE_NUM] - Singleton<MineMgr>.Instance.GetMineNum();
        View.SetLabelText(txt_mine_num, leftMineNum + "/" + vipCfg.rights[(int)VipRightType.MINE_NUM]);

        m_mainHint.SetActive(Singleton<MineMgr>.Instance.AwardRobToken > 0);
        m_myMineHint.SetActive(Singleton<MineMgr>.Instance.AwardRobToken > 0);
        m_exploreHint.SetActive(leftMineNum > 0);
    }
    
    /// <summary>
    /// Mode of a head click on the own-mine page: SelectHero opens the hero picker for that slot,
    /// SetMain marks that slot's troop as main.
    /// </summary>
    enum Operation
    {
        SelectHero,
        SetMain,
    }

    /// <summary>
    /// Returns the 1-based slot of a formation head, so m_heads[2] gives 3, or 0 when the
    /// GameObject is not one of the own-mine heads.
    /// </summary>
    int getPos(GameObject go)
    {
        GMineFormation gForm = m_formation_self.GetComponent<GMineFormation>();
        for (int i = 0; i < gForm.m_heads.Length; ++i)
        {
            if (go == gForm.m_heads[i])
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Works only on the mine at mCurMyMineIndex and remembers the clicked slot in mOperationPos
    /// for the callbacks that follow.
    /// </summary>
    void OnClickHead(GameObject go)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo == null)
        {
            return;
        }
        mOperationPos = getPos(go);
        switch (mOperation)
        {
            case Operation.SelectHero:
                Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mineInfo.formation, mOperationPos);

                HeroSelectArg arg = new HeroSelectArg();
                arg.includeLocked = true;
                // Heroes already in this formation, experience cards and heroes under the exploit
                // level are filtered out; the hero in the clicked slot is then allowed again and
                // preselected so it can be kept or cleared.
                arg.filterHeros = new HashSet<long>();
                foreach (Troop t in mineInfo.formation.troops)
                {
                    arg.filterHeros.Add(t.heroId);
                }
                List<HeroInfo> allHeros = Singleton<HeroMgr>.Instance.getAllList();
                foreach (HeroInfo hero in allHeros)
                {
                    if (hero.TypeId <= Consts.EXP_CARD_MAX_ID)
                    {
                        arg.filterHeros.Add(hero.Id);
                    }
                    else if (hero.Level < Consts.MINE_EXPLOIT_MIN_HERO_LEVEL)
                    {
                        arg.filterHeros.Add(hero.Id);
                    }
                }
                if (troop != null)
                {
                    arg.filterHeros.Remove(troop.heroId);
                    arg.selectedHeros = new HashSet<long>() { troop.heroId };
                }

                // Heroes working in other mines are marked as exploiting; the current mine is
                // skipped so its own heroes are not marked.
                arg.exploitingHeros = new HashSet<long>();
                foreach (MineInfo m in Singleton<MineMgr>.Instance.ListMineInfo)
                {
                    if (m.mineId == mineInfo.mineId)
                    {
                        continue;
                    }
                    foreach (Troop t in m.formation.troops)
                    {
                        arg.exploitingHeros.Add(t.heroId);
                    }
                }

                // One hero per slot, shown as a modal view; the result comes back through
                // OnSelectHeroFinished.
                arg.selectMax = 1;
                arg.mode = HeroSelectArg.Mode.Mine;

                arg.onSelectFinished = OnSelectHeroFinished;

                ViewManager.GetInstance().ShowModalView<HeroSelectPanel>(param: arg);

                break;
            // Changes the main locally and redraws; sending it through MineMgr.SetMineMainHero
            // happens later in OnClickMaskMainSkill.
            case Operation.SetMain:
                Singleton<FormationMgr>.Instance.SetMainHeroByPosition(mineInfo.formation, mOperationPos);
                fillMineFormation(m_formation_self.GetComponent<GMineFormation>(), mineInfo, false, false);
                updateMainSkillInfo(mineInfo.formation);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Checks slots 1 to 4 and writes the description of whichever troop has isMain; if none does,
    /// the label keeps its old text. A main hero without a main skill gets the no-skill message
    /// with its name.
    /// </summary>
    private void updateMainSkillInfo(Formation formation)
    {
        for (int pos = 1; pos <= 4; ++pos)
        {
            Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(formation, pos);
            if (troop == null)
            {
                continue;
            }
            HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
            MainHeroSkillCfg skillCfg = hero.GetMainSkill();
            if (skillCfg == null)
            {
                if (troop.isMain)
                {
                    View.SetLabelText(txt_main_skill_desc, Utils.GetString(TXT_NO_MAJOR_SKILL, hero.Name));
                }
            }
            else
            {
                if (troop.isMain)
                {
                    View.SetLabelText(txt_main_skill_desc, skillCfg.desc);
                }
            }
        }
    }

    /// <summary>
    /// An empty pick clears the slot: an occupied slot is cleared only if isValid allows it, while
    /// an already empty slot is set to 0 and still counts as changed. A non-empty pick places the
    /// first chosen hero if isValid allows it.
    /// </summary>
    void OnSelectHeroFinished()
    {
        bool changed = false;
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo == null)
        {
            return;
        }

        List<HeroInfo> list = HeroSelectPanel.GetAndResetSelected();
        if (list.Count == 0)
        {
            long heroId = 0;
            foreach (Troop troop in mineInfo.formation.troops)
            {
                if (troop.position == mOperationPos)
                {
                    heroId = troop.heroId;
                    break;
                }
            }
            if (heroId > 0)
            {
                if (isValid(mineInfo.formation, heroId, mOperationPos))
                {
                    changed = true;
                    Singleton<FormationMgr>.Instance.SetHeroByPosition(mineInfo.formation, mOperationPos, 0);
                }
            }
            else
            {
                changed = true;
                Singleton<FormationMgr>.Instance.SetHeroByPosition(mineInfo.formation, mOperationPos, 0);
            }
        }
        else
        {
            HeroInfo info = list[0];
            if (isValid(mineInfo.formation, info.Id, mOperationPos))
            {
                changed = true;
                Singleton<FormationMgr>.Instance.SetHeroByPosition(mineInfo.formation, mOperationPos, info.Id);
            }
        }
        // The slots are redrawn even when nothing changed; the formation is sent to MineMgr only
        // when it did change.
        fillMineFormation(m_formation_self.GetComponent<GMineFormation>(), mineInfo, false, false);
        fillMyMineInfo(mCurMyMineIndex);
        if (changed)
        {
            Singleton<MineMgr>.Instance.SetMineFormation(mineInfo.mineId, mineInfo.formation);
        }
    }

    /// <summary>
    /// Moves only the head picture of an occupied slot, scaling the pointer delta by the UI root's
    /// pixel adjustment and dividing by the head's scale so the picture follows the pointer.
    /// </summary>
    void OnDragHead(GameObject go, Vector2 delta)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo == null)
        {
            return;
        }

        int fromPos = getPos(go);
        Formation formation = mineInfo.formation;
        Troop fromTroop = Singleton<FormationMgr>.Instance.GetTroopByPosition(formation, fromPos);
        if (fromTroop == null)
        {
            return;
        }

        Vector3 pos = delta;
        pos *= ViewManager.GetInstance().uiRoot.pixelSizeAdjustment;

        GMineHead gHead = go.GetComponent<GMineHead>();
        gHead.m_head.transform.localPosition += pos / go.transform.localScale.x;
    }

    /// <summary>
    /// Swaps the two slots' positions, or moves the dragged troop into an empty target slot:
    /// dropping slot 1 on an occupied slot 3 gives the slot-1 troop position 3 and the other troop
    /// position 1. The page is then redrawn and the formation sent.
    /// </summary>
    void OnDropHead(GameObject goDrop, GameObject goDrag)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo == null)
        {
            return;
        }

        Formation formation = mineInfo.formation;
        int fromPos = getPos(goDrag);
        int toPos = getPos(goDrop);
        Troop fromTroop = Singleton<FormationMgr>.Instance.GetTroopByPosition(formation, fromPos);
        Troop toTroop = Singleton<FormationMgr>.Instance.GetTroopByPosition(formation, toPos);
        if (fromTroop == null)
        {
            return;
        }
        if (toTroop != null)
        {
            toTroop.position = fromPos;
        }
        fromTroop.position = toPos;
        fillMyMines(mCurMyMineIndex);
        Singleton<MineMgr>.Instance.SetMineFormation(mineInfo.mineId, formation);
    }

    /// <summary>
    /// While pressed, an occupied head gets a depth adjustment of 10; on release it goes back to 0
    /// and the picture moved by OnDragHead snaps back to its slot.
    /// </summary>
    void OnPressHead(GameObject go, bool isPress)
    {
        MineInfo mineInfo = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo == null)
        {
            return;
        }

        Formation formation = mineInfo.formation;
        int fromPos = getPos(go);
        Troop fromTroop = Singleton<FormationMgr>.Instance.GetTroopByPosition(formation, fromPos);
        if (fromTroop == null)
        {
            return;
        }
        GMineHead gHead = go.GetComponent<GMineHead>();
        UIDepthAdjust depth = go.GetComponent<UIDepthAdjust>();
        if (isPress)
        {
            depth.SetDepthAdjust(10);
        }
        else
        {
            depth.SetDepthAdjust(0);
            gHead.m_head.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Redraws only when the updated mine is the one on screen.
    /// </summary>
    void OnSetMineFormation(long mineId)
    {
        MineInfo mineInfo1 = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo1 == null)
        {
            return;
        }
        if (mineInfo1.mineId == mineId)
        {
            fillMyMines(mCurMyMineIndex);
        }
    }

    /// <summary>
    /// Checks the slots other than pos: if the hero already sits in one of them it returns true at
    /// once, skipping the remaining troops, and if another troop has the same TypeId it alerts and
    /// returns false. At pos itself only one case fails: clearing or re-picking the only troop.
    /// </summary>
    bool isValid(Formation formation, long heroId, int pos)
    {
        HeroInfo from = Singleton<HeroMgr>.Instance.GetHero(heroId);
        foreach (Troop troop in formation.troops)
        {
            if (troop.position == pos)
            {
                if (heroId == troop.heroId)
                {
                    if (formation.troops.Count == 1)
                    {
                        AlertBox.Show(AT_LEAST_ONE_HERO);
                        return false;
                    }
                }
                continue;
            }
            if (troop.heroId == heroId)
            {
                return true;
            }
            // For example, with troops of types 7 and 9 in slots 1 and 2, placing another type-9
            // hero in slot 1 fails on slot 2.
            if (troop.heroTypeId == from.TypeId)
            {
                AlertBox.Show(HAVE_SAME_HERO);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Opens the main-skill popup in SetMain mode; mOperationPos is set to 0, which getPos never
    /// returns for a head, so closing without clicking a head commits nothing unless a troop is
    /// found at position 0.
    /// </summary>
    void OnClickSetMain(GameObject go)
    {
        m_main_skill.SetActive(true);
        mOperation = Operation.SetMain;
        mOperationPos = 0;

        MineInfo mineInfo1 = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo1 != null)
        {
            updateMainSkillInfo(mineInfo1.formation);
        }
    }

    /// <summary>
    /// Closing the popup ends SetMain mode and sends the main choice for the last clicked slot,
    /// only if a troop is found there.
    /// </summary>
    void OnClickMaskMainSkill(GameObject go)
    {
        m_main_skill.SetActive(false);
        mOperation = Operation.SelectHero;

        MineInfo mineInfo1 = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo1 == null)
        {
            return;
        }

        Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mineInfo1.formation, mOperationPos);
        if (troop != null)
        {
            Singleton<MineMgr>.Instance.SetMineMainHero(mineInfo1.mineId, mOperationPos);
        }
    }

    /// <summary>
    /// Hides this whole panel while FormSetPanel edits the current mine's formation; OnHideFormSet
    /// shows it again.
    /// </summary>
    void OnClickSetForm(GameObject go)
    {
        MineInfo mineInfo1 = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo1 == null)
        {
            return;
        }

        gameObject.SetActive(false);
        ViewManager.GetInstance().AddOnHideEvent<FormSetPanel>(OnHideFormSet);
        ViewManager.GetInstance().ShowView<FormSetPanel>(param: mineInfo1.formation);
    }

    /// <summary>
    /// Removes itself first so it runs once per form screen. If no mine is shown at this index, it
    /// reactivates this panel and returns without sending a formation.
    /// </summary>
    void OnHideFormSet(System.Type viewType)
    {
        ViewManager.GetInstance().RemoveOnHideEvent(viewType, OnHideFormSet);
        gameObject.SetActive(true);
        MineInfo mineInfo1 = Singleton<MineMgr>.Instance.GetMineByIndex(mCurMyMineIndex);
        if (mineInfo1 == null)
        {
            return;
        }

        // The formation is sent every time the form screen closes, with no changed check.
        fillMyMineInfo(mCurMyMineIndex);
        Singleton<MineMgr>.Instance.SetMineFormation(mineInfo1.mineId, mineInfo1.formation);
    }

    /// <summary>
    /// Ignores its argument and redraws from MineMgr's current token count.
    /// </summary>
    void OnRobTokenChanged(int robToken)
    {
        View.SetLabelText(txt_rob_token_own, Singleton<MineMgr>.Instance.RobToken + "/" + Consts.MAX_ROB_TOKEN);
    }

    /// <summary>
    /// Fills the popup at once with the current NextUpdateRobTokenTime, then takes the timer event
    /// with = rather than +=, which replaces any other handler; releasing clears it to null.
    /// </summary>
    void OnPressRobTokenRecoveryInfo(GameObject go, bool isPress)
    {
        if (isPress)
        {
            m_recovery_info.SetActive(true);
            OnUpdateRobTokenTimeChanged((int)Singleton<MineMgr>.Instance.NextUpdateRobTokenTime);
            MineEvent.OnUpdateRobTokenTimeChanged = OnUpdateRobTokenTimeChanged;
        }
        else
        {
            m_recovery_info.SetActive(false);
            MineEvent.OnUpdateRobTokenTimeChanged = null;
        }
    }

    /// <summary>
    /// "one" is the time until the next token, and "all" adds one full GENERATE_ROB_TOKEN_SPEED
    /// period per missing token beyond that one. With a maximum of 10, 7 owned, a period of 600000
    /// and 90000 ms left: 1290000 ms, so "00:21:30" for all and "00:01:30" for one.
    /// </summary>
    void OnUpdateRobTokenTimeChanged(int milliseconds)
    {
        string all = string.Empty;
        string one = string.Empty;
        if (milliseconds != 0)
        {
            int seconds = (Consts.GENERATE_ROB_TOKEN_SPEED * (Consts.MAX_ROB_TOKEN - Singleton<MineMgr>.Instance.RobToken - 1) + milliseconds) / 1000;
            int hour = seconds / 3600;
            int minute = (seconds - hour * 3600) / 60;
            int second = seconds % 60;

            // Each part is padded to two digits when below 10; hours of 100 or more print with
            // three digits.
            all = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;

            seconds = milliseconds / 1000;
            hour = seconds / 3600;
            minute = (seconds - hour * 3600) / 60;
            second = seconds % 60;

            one = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;
        }
        else
        {
            // Zero milliseconds skips the arithmetic and shows zeros for both timers.
            all = "00:00:00";
            one = "00:00:00";
        }

        View.SetLabelText(txt_rob_token_time_left_all, all);
        View.SetLabelText(txt_rob_token_time_left_one, one);
        VipCfg vipCfg = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        // Shows rob tokens bought so far against the VIP ROB_TOKEN right.
        View.SetLabelText(txt_rob_token_buy_times, Singleton<MineMgr>.Instance.RobTokenBoughtTime + "/" + vipCfg.rights[(int)VipRightType.ROB_TOKEN]);
    }

    /// <summary>
    /// The log is filled before the popup animates in, so it opens with current entries and the
    /// collectable token count.
    /// </summary>
    void OnClickBeRobbedLog(GameObject go)
    {
        fillRobbedLog();

        mHidingRobbedLog = false;
        m_robbed_log.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_robbed_log));
    }

    void OnClickCloseRobbedLog(GameObject go)
    {
        if (mHidingRobbedLog)
        {
            return;
        }

        m_robbed_log.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_robbed_log));
        mHidingRobbedLog = true;
    }

    /// <summary>
    /// Clears the scroll list, then rebuilds it with one cell per RobbedInfo entry, each filled
    /// through fillRobbedLogCell.
    /// </summary>
    void fillRobbedLog()
    {
        View.SetLabelText(txt_rob_token_can_get, Singleton<MineMgr>.Instance.AwardRobToken.ToString());

        UIScrollPanel2 scp = scp_robbed_log.GetComponent<UIScrollPanel2>();
        scp.Clear();
        scp.Reset(Singleton<MineMgr>.Instance.ListRobbedInfo.Count, fillRobbedLogCell);
    }

    /// <summary>
    /// Negative indices from the scroll panel are ignored.
    /// </summary>
    void fillRobbedLogCell(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GRobbedLogCell gCell = cell.GetComponent<GRobbedLogCell>();
        RobbedInfo log = Singleton<MineMgr>.Instance.ListRobbedInfo[index];
        View.SetLabelText(gCell.txt_role_name, log.robberRoleName);
        View.SetLabelText(gCell.txt_robbed_output, log.robbedNum.ToString());
        View.SetLabelText(gCell.txt_level, "Lv" + log.robberRoleLevel);
        MineCfg mineCfg = MineCfg.Get(log.mineTypeId);
        // A true result is drawn as a loss: the robbed goods and the lost mark show, with the lose
        // text; otherwise the win mark and win text show.
        if (log.result)
        {
            gCell.m_be_robbed_goods.SetActive(true);
            gCell.m_result_lost.SetActive(true);
            gCell.m_result_win.SetActive(false);
            // The time passed to Utils.GetTime is log.time minus Time.realtimeSinceStartup,
            // rounded the same way as the other countdowns.
            View.SetLabelText(gCell.txt_log, Utils.GetString(TXT_ROBBED_LOG_LOSE, Utils.GetTime((int)(log.time - Time.realtimeSinceStartup + 0.5f)), mineCfg.name));
        }
        else
        {
            gCell.m_be_robbed_goods.SetActive(false);
            gCell.m_result_lost.SetActive(false);
            gCell.m_result_win.SetActive(true);
            View.SetLabelText(gCell.txt_log, Utils.GetString(TXT_ROBBED_LOG_WIN, Utils.GetTime((int)(log.time - Time.realtimeSinceStartup + 0.5f)), mineCfg.name));
        }

        switch (mineCfg.type)
        {
            case 0: //money
                gCell.m_icon_hunli.SetActive(false);
                gCell.m_icon_money.SetActive(true);
                break;
            case 1: //hunli
                gCell.m_icon_hunli.SetActive(true);
                gCell.m_icon_money.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing when no award tokens are waiting; otherwise the result arrives as
    /// MineEvent.OnGetAwardRobToken.
    /// </summary>
    void OnClickGetRobToken(GameObject go)
    {
        if (Singleton<MineMgr>.Instance.AwardRobToken == 0)
        {
            return;
        }

        Singleton<MineMgr>.Instance.GetRobToken();
    }

    /// <summary>
    /// Refreshes the count and both hints from MineMgr, then reports how many tokens were received.
    /// </summary>
    void OnGetAwardRobToken(int gotnum)
    {
        View.SetLabelText(txt_rob_token_can_get, Singleton<MineMgr>.Instance.AwardRobToken.ToString());
        m_mainHint.SetActive(Singleton<MineMgr>.Instance.AwardRobToken > 0);
        m_myMineHint.SetActive(Singleton<MineMgr>.Instance.AwardRobToken > 0);

        AlertBox.Show(TXT_GOT_ROB_TOKEN, gotnum);
    }

    /// <summary>
    /// Counters are refreshed even when the own-mine page is closed. If the finished mine is the
    /// one on screen, the first mine is shown, or the main page with an alert when none remain.
    /// </summary>
    void OnMineExploitFinished(int index)
    {
        fillInfo();
        if (!m_my_mines.activeSelf)
        {
            return;
        }
        if (mCurMyMineIndex == index)
        {
            if (Singleton<MineMgr>.Instance.ListMineInfo.Count > 0)
            {
                fillMyMines(0);
            }
            else
            {
                m_my_mines.SetActive(false);
                m_main.SetActive(true);
                AlertBox.Show(TXT_MINE_EXPOIT_FINISHED);
            }
        }
        else
        {
            // Decrementing assumes the finished entry is gone from the list, so the same mine
            // stays on screen: showing index 2 while index 0 finishes gives 1.
            if (mCurMyMineIndex > index)
            {
                --mCurMyMineIndex;
            }
            fillMyMines(mCurMyMineIndex);
        }
    }

    /// <summary>
    /// base.Awake runs first, then every widget is found by path; a renamed or moved node makes
    /// Transform.Find return null and the .gameObject access throws. AddComponentIfNotExist adds
    /// the helper components that expose the inner widgets.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_check_rules = transform.Find("common/btn_check_rules").gameObject;
        btn_rob_token_recovery_info = transform.Find("common/yongyou/btn_rob_token_recovery_info").gameObject;
        txt_rob_token_own = transform.Find("common/yongyou/txt_rob_token_own").gameObject;
        m_main = transform.Find("m_main").gameObject;
        btn_back_main = transform.Find("m_main/btn_back_main").gameObject;
        btn_exploit = transform.Find("m_main/btn_exploit").gameObject;
        btn_explore = transform.Find("m_main/btn_explore").gameObject;
        m_exploreHint = transform.Find("m_main/btn_explore/m_exploreHint").gameObject;
        btn_my_mines = transform.Find("m_main/btn_my_mines").gameObject;
        txt_mine_num = transform.Find("m_main/kuangzangshu/txt_mine_num").gameObject;
        m_mainHint = transform.Find("m_main/m_mainHint").gameObject;
        txt_explore_cost = transform.Find("m_main/xiaohao/txt_explore_cost").gameObject;
        m_mine_enemy = transform.Find("m_mine_enemy").gameObject;
        btn_back_mine_enemy = transform.Find("m_mine_enemy/btn_back_mine_enemy").gameObject;
        btn_rob = transform.Find("m_mine_enemy/btn_rob").gameObject;
        btn_re_explore = transform.Find("m_mine_enemy/btn_re_explore").gameObject;
        m_mine_pic_enemy = transform.Find("m_mine_enemy/mine_icon/m_mine_pic_enemy").gameObject;
        txt_mine_name_single_enemy = transform.Find("m_mine_enemy/mine_icon/txt_mine_name_single_enemy").gameObject;
        m_formation_enemy = View.AddComponentIfNotExist<GMineFormation>(transform.Find("m_mine_enemy/m_formation_enemy").gameObject);
        txt_re_explore_cost = transform.Find("m_mine_enemy/xunzhaoxiaohao/txt_re_explore_cost").gameObject;
        m_icon_hunli_enemy = transform.Find("m_mine_enemy/info/gold/m_icon_hunli_enemy").gameObject;
        m_icon_money_enemy = transform.Find("m_mine_enemy/info/gold/m_icon_money_enemy").gameObject;
        txt_can_rob = transform.Find("m_mine_enemy/info/gold/txt_can_rob").gameObject;
        txt_money_label_enemy = transform.Find("m_mine_enemy/info/shouhuo/txt_money_label_enemy").gameObject;
        txt_efficiency_enemy = transform.Find("m_mine_enemy/info/shouhuo/txt_efficiency_enemy").gameObject;
        txt_hunli_label_enemy = transform.Find("m_mine_enemy/info/shouhuo/txt_hunli_label_enemy").gameObject;
        txt_left_time_enemy = transform.Find("m_mine_enemy/info/shijian/txt_left_time_enemy").gameObject;
        txt_zhanli_enemy = transform.Find("m_mine_enemy/info/zhanli/txt_zhanli_enemy").gameObject;
        txt_form_enemy = transform.Find("m_mine_enemy/info/zhenxing/txt_form_enemy").gameObject;
        txt_rob_cost = transform.Find("m_mine_enemy/gongdaming/txt_rob_cost").gameObject;
        txt_mine_name_enemy = transform.Find("m_mine_enemy/wanjiaming/txt_mine_name_enemy").gameObject;
        m_recovery_info = transform.Find("m_recovery_info").gameObject;
        txt_rob_token_buy_times = transform.Find("m_recovery_info/txt_rob_token_buy_times").gameObject;
        txt_rob_token_time_left_one = transform.Find("m_recovery_info/txt_rob_token_time_left_one").gameObject;
        txt_rob_token_time_left_all = transform.Find("m_recovery_info/txt_rob_token_time_left_all").gameObject;
        m_robbed_log = transform.Find("robbed_log/m_robbed_log").gameObject;
        btn_close_robbed_log = transform.Find("robbed_log/m_robbed_log/btn_close_robbed_log").gameObject;
        btn_get_rob_token = transform.Find("robbed_log/m_robbed_log/get_rob_token/btn_get_rob_token").gameObject;
        txt_rob_token_can_get = transform.Find("robbed_log/m_robbed_log/get_rob_token/txt_rob_token_can_get").gameObject;
        scp_robbed_log = transform.Find("robbed_log/m_robbed_log/robbed_log_list/scp_robbed_log").gameObject;
        m_cell = View.AddComponentIfNotExist<GRobbedLogCell>(transform.Find("robbed_log/m_robbed_log/robbed_log_list/scp_robbed_log/panel/m_cell").gameObject);
        m_mine_result = transform.Find("mine_result/m_mine_result").gameObject;
        btn_close_mine_result = transform.Find("mine_result/m_mine_result/btn_close_mine_result").gameObject;
        btn_ok_mine_result = transform.Find("mine_result/m_mine_result/btn_ok_mine_result").gameObject;
        m_mine_rewards = transform.Find("mine_result/m_mine_result/m_mine_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_mine_rewardsObj = transform.Find("mine_result/m_mine_result/m_mine_rewards").gameObject;
        grp_reward_1 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("mine_result/m_mine_result/m_mine_rewards/grp_reward_1").gameObject);
        grp_reward_2 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("mine_result/m_mine_result/m_mine_rewards/grp_reward_2").gameObject);
        grp_reward_3 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("mine_result/m_mine_result/m_mine_rewards/grp_reward_3").gameObject);
        grp_reward_4 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("mine_result/m_mine_result/m_mine_rewards/grp_reward_4").gameObject);
        grp_reward_5 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("mine_result/m_mine_result/m_mine_rewards/grp_reward_5").gameObject);
        m_rules = transform.Find("rules/m_rules").gameObject;
        btn_close_rules = transform.Find("rules/m_rules/btn_close_rules").gameObject;
        m_my_mines = transform.Find("m_my_mines").gameObject;
        btn_back_my_mines = transform.Find("m_my_mines/btn_back_my_mines").gameObject;
        btn_be_robbed_log = transform.Find("m_my_mines/btn_be_robbed_log").gameObject;
        m_mine_pic_self = transform.Find("m_my_mines/mine_icon/m_mine_pic_self").gameObject;
        txt_mine_name_single_self = transform.Find("m_my_mines/mine_icon/txt_mine_name_single_self").gameObject;
        btn_set_form = transform.Find("m_my_mines/btn_set_form").gameObject;
        btn_set_main = transform.Find("m_my_mines/btn_set_main").gameObject;
        txt_money_label_self = transform.Find("m_my_mines/GameObject/jinqian/txt_money_label_self").gameObject;
        txt_efficiency_self = transform.Find("m_my_mines/GameObject/jinqian/txt_efficiency_self").gameObject;
        txt_hunli_label_self = transform.Find("m_my_mines/GameObject/jinqian/txt_hunli_label_self").gameObject;
        m_icon_money_self = transform.Find("m_my_mines/GameObject/yihuode/m_icon_money_self").gameObject;
        m_icon_hunli_self = transform.Find("m_my_mines/GameObject/yihuode/m_icon_hunli_self").gameObject;
        txt_output_self = transform.Find("m_my_mines/GameObject/yihuode/txt_output_self").gameObject;
        txt_left_time_self = transform.Find("m_my_mines/GameObject/shijian/txt_left_time_self").gameObject;
        txt_zhanli_self = transform.Find("m_my_mines/GameObject/zhanli/txt_zhanli_self").gameObject;
        txt_form_self = transform.Find("m_my_mines/GameObject/zhenxing/txt_form_self").gameObject;
        txt_mine_index = transform.Find("m_my_mines/kuangzangshu/txt_mine_index").gameObject;
        m_formation_self = View.AddComponentIfNotExist<GMineFormation>(transform.Find("m_my_mines/m_formation_self").gameObject);
        m_main_skill = transform.Find("m_my_mines/m_main_skill").gameObject;
        m_mask_main_skill = transform.Find("m_my_mines/m_main_skill/m_mask_main_skill").gameObject;
        txt_main_skill_desc = transform.Find("m_my_mines/m_main_skill/txt_main_skill_desc").gameObject;
        m_myMineHint = transform.Find("m_my_mines/m_myMineHint").gameObject;
        btn_left = transform.Find("m_my_mines/nav/btn_left").gameObject;
        btn_right = transform.Find("m_my_mines/nav/btn_right").gameObject;
        txt_mine_name_self = transform.Find("m_my_mines/wanjiaming/txt_mine_name_self").gameObject;
        m_select_mine_type = transform.Find("select_mine_type/m_select_mine_type").gameObject;
        btn_close_select_mine_type = transform.Find("select_mine_type/m_select_mine_type/btn_close_select_mine_type").gameObject;
        btn_select_mine_hunli = transform.Find("select_mine_type/m_select_mine_type/btn_select_mine_hunli").gameObject;
        txt_name = transform.Find("select_mine_type/m_select_mine_type/btn_select_mine_hunli/txt_name").gameObject;
        btn_select_mine_money = transform.Find("select_mine_type/m_select_mine_type/btn_select_mine_money").gameObject;
        txt_name_0 = transform.Find("select_mine_type/m_select_mine_type/btn_select_mine_money/txt_name").gameObject;
        m_select_mine = transform.Find("select_mine/m_select_mine").gameObject;
        btn_close_select_mine = transform.Find("select_mine/m_select_mine/btn_close_select_mine").gameObject;
        btn_select_mine_1 = View.AddComponentIfNotExist<GBtnSelectMine>(transform.Find("select_mine/m_select_mine/btn_select_mine_1").gameObject);
        btn_select_mine_2 = View.AddComponentIfNotExist<GBtnSelectMine>(transform.Find("select_mine/m_select_mine/btn_select_mine_2").gameObject);
        btn_select_mine_3 = View.AddComponentIfNotExist<GBtnSelectMine>(transform.Find("select_mine/m_select_mine/btn_select_mine_3").gameObject);
        // Registers this panel with ViewManager only after all references are set.
        ViewManager.GetInstance().addView(this);
    }
}
