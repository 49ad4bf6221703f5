/*
 * Drives the Unity panel for the biwu feature, filling it from the BiwuMgr singleton, the shared
 * state that every fill method and event handler reads. Awake resolves child objects by hierarchy
 * path, and onInit then binds click handlers to them, so Awake must run first. onShow subscribes
 * to RoleEvent and BiwuEvent, resets both popups and builds the reward list, the biwu tab with its
 * opponents, and the enemy list; onHide unsubscribes. Between those two calls, BiwuMgr events
 * patch single labels or rebuild lists. The panel opens OpponentPanel for fights and opens detail
 * modals for reward items.
 */
using System;
using UnityEngine;
using cfg;
using System.Collections.Generic;
using battlelogic;

public class BiwuPanel : View
{
    /// <summary>
    /// Set on the first fillRewardCells call and never cleared in this class, so the reward list is
    /// built once per panel instance, even across repeated shows.
    /// </summary>
    bool mFilledReward = false;

    /// <summary>
    /// True once the rank popup has been closed; OnClickCloseRank returns early while it is set, so
    /// the close button and the mask do not both play a sound. OnClickTopRank and onShow reset it.
    /// </summary>
    bool mHidingRank = false;

    /// <summary>
    /// Same guard as mHidingRank, for the reward popup; OnClickReward and onShow reset it.
    /// </summary>
    bool mHidingReward = false;

    private GameObject btn_back;


    private GameObject txt_rank_main;


    private GameObject txt_score_main;


    private GameObject txt_stamina;


    private GameObject txt_zhanli_main;


    private GameObject m_mask_reward;


    private GameObject m_reward;


    private GameObject btn_close_reward;


    private GameObject scp_reward;


    private GBiwuRewardCell m_cell;


    private GameObject txt_hint;


    private GameObject m_mask_rank;


    private GameObject m_rank;


    private GameObject btn_close_rank;


    private GameObject scp_rank;


    private GBiwuRankCell m_cell_0;


    private GameObject txt_rank_self;


    private GameObject txt_score_self;


    private GameObject m_enemy;


    private GameObject scp_enemy;


    private GBiwuEnemyCell m_cell_1;


    private GameObject m_biwu;


    /// <summary>
    /// Opponent slots taken from a UIGameObjectList, so the prefab sets how many slots there are.
    /// Slot i shows opponent i, and fillOpponent reads each slot's GBiwuOpponent component.
    /// </summary>
    private GameObject[] m_opponents;


    private GameObject m_opponentsObj;


    private GBiwuOpponent grp_player_1;


    private GBiwuOpponent grp_player_2;


    private GBiwuOpponent grp_player_3;


    private GameObject btn_rank;


    private GameObject m_refresh;


    private GameObject btn_refresh;


    private GameObject txt_refresh_time;


    private GameObject btn_reward;


    private GameObject txt_biwu_finished;


    private GameObject txt_hint_0;


    private GameObject btn_biwu_on;


    private GameObject btn_biwu_off;


    private GameObject btn_enemy_on;


    private GameObject btn_enemy_off;


    // Use this for initialization
    protected override void onInit()
    {
        // Each onClick is assigned, not added, so a handler bound here replaces whatever the
        // object had before.
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_reward).onClick = OnClickReward;
        UIEventListener.Get(btn_close_reward).onClick = OnClickCloseReward;
        // The dimming mask shares the close handler with the close button, so a click outside the
        // popup also closes it.
        UIEventListener.Get(m_mask_reward).onClick = OnClickCloseReward;

        UIEventListener.Get(btn_rank).onClick = OnClickTopRank;
        UIEventListener.Get(btn_close_rank).onClick = OnClickCloseRank;
        UIEventListener.Get(m_mask_rank).onClick = OnClickCloseRank;

        // The on and off variants of each tab button share one handler; that handler ignores
        // clicks on the tab that is already showing.
        UIEventListener.Get(btn_biwu_off).onClick = OnClickBtnBiwu;
        UIEventListener.Get(btn_biwu_on).onClick = OnClickBtnBiwu;
        UIEventListener.Get(btn_enemy_off).onClick = OnClickBtnEnemy;
        UIEventListener.Get(btn_enemy_on).onClick = OnClickBtnEnemy;

        UIEventListener.Get(btn_refresh).onClick = OnClickRefresh;

        // Every opponent slot shares OnClickOpponent, which finds its player through the object
        // that fillOpponent attached to the slot.
        foreach (GameObject go in m_opponents)
        {
            UIEventListener.Get(go).onClick = OnClickOpponent;
        }
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // The static hook is checked for null before it is invoked, because it may have no
        // subscribers.
        if (FunctionActivateEvent.OnOpenBiwu != null)
        {
            FunctionActivateEvent.OnOpenBiwu();
        }
        // Each += here has a matching -= in onHide. Dropping one would leave the handler running
        // after the panel hides, and the next show would attach it a second time.
        RoleEvent.nailiChanged += OnNailiChanged;
        BiwuEvent.OnBiwuOpponentChanged += OnBiwuOpponentChanged;
        BiwuEvent.OnBiwuRankChanged += OnBiwuRankChanged;
        BiwuEvent.OnBiwuScoreChanged += OnBiwuScoreChanged;
        BiwuEvent.OnBiwuAddEnemy += OnBiwuAddEnemy;
        BiwuEvent.OnBiwuRemoveEnemy += OnBiwuRemoveEnemy;
        BiwuEvent.OnBiwuRefreshTimeChanged += OnBiwuRefreshTimeChanged;
        BiwuEvent.OnBiwuTopRankChanged += OnBiwuTopRankChanged;

        // Both popups start closed on every show, and their hiding flags start false, so the first
        // close click is handled.
        mHidingRank = false;
        mHidingReward = false;
        m_reward.SetActive(false);
        m_rank.SetActive(false);

        fillRewardCells();

        // m_biwu is deactivated first because OnClickBtnBiwu returns early when m_biwu is already
        // active. Without this, the tab buttons would keep the state they had from the last hide.
        // Passing null skips the click sound.
        m_biwu.SetActive(false);
        OnClickBtnBiwu(null);
        fillBiwu();

        fillEnemies();

        // The tip is shown at most once: HasFightTip is cleared even when LastFightScore is not
        // positive. fillBiwu has already written Score to the label, and the coroutine then
        // animates it from the old score up to the new one. For example, Score 1200 with
        // LastFightScore 30 animates from 1170 to 1200.
        if (Singleton<BiwuMgr>.Instance.HasFightTip)
        {
            if (Singleton<BiwuMgr>.Instance.LastFightScore > 0)
            {
                AlertBox.Show(TXT_GET_SCORE, Singleton<BiwuMgr>.Instance.LastFightScore);
                StartCoroutine(Utils.NumberChange(Singleton<BiwuMgr>.Instance.Score - Singleton<BiwuMgr>.Instance.LastFightScore, Singleton<BiwuMgr>.Instance.Score, 12, txt_score_main, 0.05f));
            }
            Singleton<BiwuMgr>.Instance.HasFightTip = false;
        }

        
    }

    /// <summary>
    /// Mirrors the subscriptions made in onShow, one for one.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        RoleEvent.nailiChanged -= OnNailiChanged;
        BiwuEvent.OnBiwuOpponentChanged -= OnBiwuOpponentChanged;
        BiwuEvent.OnBiwuRankChanged -= OnBiwuRankChanged;
        BiwuEvent.OnBiwuScoreChanged -= OnBiwuScoreChanged;
        BiwuEvent.OnBiwuAddEnemy -= OnBiwuAddEnemy;
        BiwuEvent.OnBiwuRemoveEnemy -= OnBiwuRemoveEnemy;
        BiwuEvent.OnBiwuRefreshTimeChanged -= OnBiwuRefreshTimeChanged;
        BiwuEvent.OnBiwuTopRankChanged -= OnBiwuTopRankChanged;
    }

    /// <summary>
    /// Writes the header values straight from the managers, then fills the opponent slots. The
    /// refresh countdown is the interval minus the time elapsed since RefreshTime, plus 0.5 before
    /// the int cast, so a non-negative value rounds to the nearest second. With an interval of 600,
    /// RefreshTime 100 and Time.time 250.3, it shows 450.
    /// </summary>
    private void fillBiwu()
    {
        View.SetLabelText(txt_stamina, Singleton<RoleMgr>.Instance.Naili.ToString());
        View.SetLabelText(txt_rank_main, Singleton<BiwuMgr>.Instance.Rank.ToString());
        View.SetLabelText(txt_score_main, Singleton<BiwuMgr>.Instance.Score.ToString());
        View.SetLabelText(txt_refresh_time, Utils.GetTimeString((int)(Consts.BIWU_REFRESH_INTERVAL_TIME + Singleton<BiwuMgr>.Instance.RefreshTime - Time.time + 0.5f)));
        View.SetLabelText(txt_zhanli_main, Singleton<RoleMgr>.Instance.GetZhanli().ToString());

        // This is the only call that passes true, so only a full fill may request fresh opponents.
        fillOpponents(true);
    }

    /// <summary>
    /// While biwu is active, the refresh controls show. Otherwise the finished text shows, and the
    /// slots display the first three of ListTopRank instead of challengers.
    /// </summary>
    private void fillOpponents(bool firstTime)
    {
        if (Singleton<BiwuMgr>.Instance.IsActive)
        {
            m_refresh.SetActive(true);
            txt_biwu_finished.SetActive(false);
        }
        else
        {
            m_refresh.SetActive(false);
            txt_biwu_finished.SetActive(true);
        }

        // This reference may be replaced by a new list, or cleared and refilled below, before it
        // drives the slots.
        List<arena.msg.Player> listOpponent = Singleton<BiwuMgr>.Instance.ListOpponent;
        
        // 如果不在比武时间，显示前3名
        if (!Singleton<BiwuMgr>.Instance.IsActive)
        {
            if (listOpponent == null)
            {
                listOpponent = new List<arena.msg.Player>();
            }
            listOpponent.Clear();

            if (Singleton<BiwuMgr>.Instance.ListTopRank != null)
            {
                // Takes at most three entries and stops at the end of ListTopRank. With two ranked
                // players, only two slots get filled.
                for (int i = 0; i < 3; ++i)
                {
                    if (i < Singleton<BiwuMgr>.Instance.ListTopRank.Count)
                    {
                        listOpponent.Add(Singleton<BiwuMgr>.Instance.ListTopRank[i]);
                    }
                }
            }
        }

        // An empty or missing list hides every slot. On the first fill it also calls
        // RefreshOpponent(true); OnBiwuOpponentChanged passes false, so an empty result arriving
        // through that event does not request again.
        if (listOpponent == null || listOpponent.Count == 0)
        {
            for (int i = 0; i < m_opponents.Length; ++i)
            {
                m_opponents[i].SetActive(false);
            }
            if (firstTime)
            {
                Singleton<BiwuMgr>.Instance.RefreshOpponent(true);
            }
        }

        if (listOpponent == null)
        {
            return;
        }

        // Slot i is visible exactly when an opponent exists at index i. With three slots and two
        // opponents, slots 0 and 1 are filled and slot 2 is hidden. Opponents beyond the slot
        // count are not shown.
        for (int i = 0; i < m_opponents.Length; ++i)
        {
            m_opponents[i].SetActive(i < listOpponent.Count);
            if (i < listOpponent.Count)
            {
                fillOpponent(m_opponents[i].GetComponent<GBiwuOpponent>(), listOpponent[i]);
            }
        }
    }

    private void fillOpponent(GBiwuOpponent gBiwuOpponent, arena.msg.Player opponent)
    {
        // Attaching the player lets OnClickOpponent recover it from the clicked slot.
        UIContext.Attach(gBiwuOpponent.gameObject, opponent);
        View.SetLabelText(gBiwuOpponent.txt_name, opponent.name);
        View.SetLabelText(gBiwuOpponent.txt_zhanli, opponent.zhanli.ToString());
        View.SetLabelText(gBiwuOpponent.txt_level, opponent.level.ToString());

        // 找到主将
        int typeId = 0;
        // The portrait comes from the first troop flagged isMain. If no troop is flagged, typeId
        // stays 0 and HeroCfg.Get receives 0.
        foreach (var troop in opponent.troops)
        {
            if (troop.isMain)
            {
                typeId = troop.heroTypeId;
                break;
            }
        }

        HeroCfg heroCfg = HeroCfg.Get(typeId);
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

        View.SetUISpriteName(gBiwuOpponent.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
        View.SetUISpriteName(gBiwuOpponent.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));

        View.SetLabelText(gBiwuOpponent.txt_rank, Utils.GetString(TXT_OPPONENT_RANK, opponent.rank));

        // 只有结束了才显示排名
        gBiwuOpponent.m_rank.SetActive(!Singleton<BiwuMgr>.Instance.IsActive && Singleton<BiwuMgr>.Instance.ListTopRank.Count > 0);
    }

    /// <summary>
    /// Rebuilds the enemy scroll list from scratch, one cell per entry of ListEnemy in list order.
    /// With a null list, the panel stays cleared and ReRange is skipped.
    /// </summary>
    private void fillEnemies()
    {
        UIScrollPanel scrollPanel = scp_enemy.GetComponent<UIScrollPanel>();
        scrollPanel.Clear();

        List<arena.msg.Player> listEnemy = Singleton<BiwuMgr>.Instance.ListEnemy;
        if (listEnemy == null)
        {
            return;
        }

        for (int i = 0; i < listEnemy.Count; ++i)
        {
            GameObject go = scrollPanel.MakeCell();
            GBiwuEnemyCell gBiwuEnemyCell = go.GetComponent<GBiwuEnemyCell>();
            fillEnemy(gBiwuEnemyCell, listEnemy[i]);
            scrollPanel.AddLast(go);
        }

        scrollPanel.ReRange();
    }

    /// <summary>
    /// Fills one enemy cell. Every cell shows the same fixed BIWU_WIN_SCORE as the score it offers,
    /// whatever the enemy's own values.
    /// </summary>
    private void fillEnemy(GBiwuEnemyCell gBiwuEnemyCell, arena.msg.Player enemy)
    {
        View.SetLabelText(gBiwuEnemyCell.txt_level, enemy.level.ToString());
        View.SetLabelText(gBiwuEnemyCell.txt_name, enemy.name);
        View.SetLabelText(gBiwuEnemyCell.txt_zhanli, enemy.zhanli.ToString());
        View.SetLabelText(gBiwuEnemyCell.txt_score_can_get, Consts.BIWU_WIN_SCORE.ToString());

        // Head slots follow the troops in order. Slots past the troop count are hidden, and troops
        // past the slot count are not drawn.
        for (int i = 0; i < gBiwuEnemyCell.m_heads.Length; ++i)
        {
            gBiwuEnemyCell.m_heads[i].SetActive(i < enemy.troops.Count);
            if (i < enemy.troops.Count)
            {
                HeroCfg heroCfg = HeroCfg.Get(enemy.troops[i].heroTypeId);
                HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

                GBiwuHead gBiwuHead = gBiwuEnemyCell.m_heads[i].GetComponent<GBiwuHead>();
                View.SetUISpriteName(gBiwuHead.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
                View.SetUISpriteName(gBiwuHead.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            }
        }

        // The player is attached to the challenge button so OnClickChallenge can read it. It is
        // also attached to the cell root so OnBiwuRemoveEnemy can match cells by roleId.
        UIContext.Attach(gBiwuEnemyCell.btn_challenge, enemy);
        UIContext.Attach(gBiwuEnemyCell.gameObject, enemy);
        UIEventListener.Get(gBiwuEnemyCell.btn_challenge).onClick = OnClickChallenge;
    }
    /// <summary>
    /// Refuses to start a fight once biwu is inactive. Otherwise it opens OpponentPanel as a child
    /// view of this panel in revenge mode, for the enemy attached to the button.
    /// </summary>
    private void OnClickChallenge(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (!Singleton<BiwuMgr>.Instance.IsActive)
        {
            AlertBox.Show(TXT_BIWU_FINISHED);
            return;
        }
        arena.msg.Player enemy = UIContext.Get<arena.msg.Player>(go);
        OpponentPanel.ShowArg arg = new OpponentPanel.ShowArg();
        arg.player = enemy;
        arg.battleType = OpponentPanel.ShowArg.BattleType.BIWU_REVENGE;

        ShowChildView<OpponentPanel>(-1, arg);
    }


    /// <summary>
    /// Rebuilds the ranking popup. The list position is the rank, so ListTopRank must already be in
    /// rank order; index 0 becomes rank 1.
    /// </summary>
    private void fillTopRank()
    {
        UIScrollPanel scrollPanel = scp_rank.GetComponent<UIScrollPanel>();
        scrollPanel.Clear();

        List<arena.msg.Player> topRank = Singleton<BiwuMgr>.Instance.ListTopRank;
        if (topRank == null)
        {
            return;
        }

        for (int i = 0; i < topRank.Count; ++i)
        {
            GameObject go = scrollPanel.MakeCell();
            GBiwuRankCell gBiwuRankCell = go.GetComponent<GBiwuRankCell>();
            fillTopRankCell(gBiwuRankCell, topRank[i], i + 1);
            scrollPanel.AddLast(go);
        }

        scrollPanel.ReRange();
    }

    private void fillTopRankCell(GBiwuRankCell gBiwuRankCell, arena.msg.Player player, int rank)
    {
        // Ranks 1 to 3 use the txt_top_rank label and every later rank uses txt_rank. Both get the
        // number, so whichever label is visible is correct: rank 3 shows txt_top_rank, rank 4
        // shows txt_rank.
        bool topFrank = rank <= 3;
        gBiwuRankCell.txt_top_rank.SetActive(topFrank);
        gBiwuRankCell.txt_rank.SetActive(!topFrank);

        View.SetLabelText(gBiwuRankCell.txt_rank, rank.ToString());
        View.SetLabelText(gBiwuRankCell.txt_top_rank, rank.ToString());
        View.SetLabelText(gBiwuRankCell.txt_level, player.level.ToString());
        View.SetLabelText(gBiwuRankCell.txt_name, player.name);
        View.SetLabelText(gBiwuRankCell.txt_score, player.score.ToString());

        // 找到主将
        int typeId = 0;
        // Same main-hero search as fillOpponent, with the same fallback to type id 0.
        foreach (var troop in player.troops)
        {
            if (troop.isMain)
            {
                typeId = troop.heroTypeId;
                break;
            }
        }
        HeroCfg heroCfg = HeroCfg.Get(typeId);
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

        View.SetUISpriteName(gBiwuRankCell.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
        View.SetUISpriteName(gBiwuRankCell.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
    }

    /// <summary>
    /// Builds one reward cell per BiwuRankRewardCfg entry. The cell at index i looks up config id i
    /// + 1, so the ids are read as 1 through count.
    /// </summary>
    private void fillRewardCells()
    {
        if (mFilledReward)
        {
            return;
        }
        mFilledReward = true;

        UIScrollPanel scrollPanel = scp_reward.GetComponent<UIScrollPanel>();
        scrollPanel.Clear();

        int count = BiwuRankRewardCfg.GetAll().Count;

        for (int i = 0; i < count; ++i)
        {
            GameObject go = scrollPanel.MakeCell();
            GBiwuRewardCell gBiwuRewardCell = go.GetComponent<GBiwuRewardCell>();
            fillRewardCell(gBiwuRewardCell, i + 1);
            scrollPanel.AddLast(go);
        }

        scrollPanel.ReRange();
    }

    /// <summary>
    /// Fills one reward tier: the rank condition label plus one grid for each dropped item of the
    /// tier's dropId.
    /// </summary>
    private void fillRewardCell(GBiwuRewardCell gBiwuRewardCell, int id)
    {
        BiwuRankRewardCfg cfg = BiwuRankRewardCfg.Get(id);

        List<ItemMgr.ItemDescInfo> listItem = Singleton<ItemMgr>.Instance.GetDropDetailInfo(cfg.dropId);
        for (int i = 0; i < gBiwuRewardCell.m_rewards.Length; ++i)
        {
            // When endRank is above 0, the label shows TXT_REWARD_RANK with either a single rank,
            // when start equals end, or "start-end": startRank 4 and endRank 10 give "4-10". When
            // endRank is 0 or less, it uses TXT_REWARD_RANK_LAST with startRank alone. The same
            // text is rewritten on every pass of the loop.
            View.SetLabelText(gBiwuRewardCell.txt_rank_condition, cfg.endRank > 0 ?Utils.GetString(TXT_REWARD_RANK, (cfg.startRank == cfg.endRank ) ? cfg.startRank.ToString()  : ( cfg.startRank + "-" + cfg.endRank )  ) :Utils.GetString(TXT_REWARD_RANK_LAST, cfg.startRank));
            // Grid i is visible only when item i exists; items past the number of grids are not
            // shown.
            gBiwuRewardCell.m_rewards[i].SetActive(i < listItem.Count);
            if (i < listItem.Count)
            {
                fillReward(gBiwuRewardCell.m_rewards[i].GetComponent<GBiwuRewardGrid>(), listItem[i]);
            }
        }
    }

    /// <summary>
    /// Picks the icon and frame by itemDescInfo.type, using extra as a config id or a frame
    /// argument depending on that type.
    /// </summary>
    private void fillReward(GBiwuRewardGrid gBiwuRewardGrid, ItemMgr.ItemDescInfo itemDescInfo)
    {
        View.SetLabelText(gBiwuRewardGrid.txt_reward_amount, itemDescInfo.num.ToString());
        // Type 8 reads the icon and quality frame from EquipmentCfg; type 3 uses the hero head
        // sprite and the hero's quality frame. Any other type uses the item's own icon.
        if (itemDescInfo.type == 8)
        {
            EquipmentCfg equipMentCfg = EquipmentCfg.Get((int)itemDescInfo.extra);
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_icon, equipMentCfg.atlas, equipMentCfg.picPath);
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipMentCfg.quality));
        }
        else if (itemDescInfo.type == 3)
        {
            HeroCfg heroCfg = HeroCfg.Get((int)itemDescInfo.extra);
            HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
        }
        else
        {
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_icon, itemDescInfo.icon);
            // For these other types, type 7 passes extra to HeroMgr.GetHeadFrameName, and the rest
            // fall back to GetItemFrameSpriteName(0).
            if (itemDescInfo.type == 7)
            {
                View.SetUISpriteName(gBiwuRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName((int)itemDescInfo.extra));
            }
            else
            {
                View.SetUISpriteName(gBiwuRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
            }
        }

        // Type 5 runs after the branch above, so its item frame overrides the default frame set
        // there. Its fragment mask is shown only when the ItemsCfg type is 1 or 3; every other
        // reward type hides the mask.
        if (itemDescInfo.type == 5)
        {
            int itemId = (int)itemDescInfo.extra;
            View.SetUISpriteName(gBiwuRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemId));

            ItemsCfg itemsCfg = ItemsCfg.Get(itemId);
            gBiwuRewardGrid.m_frag_mask.SetActive(itemsCfg.type == 1 || itemsCfg.type == 3);
            View.SetUISpriteName(gBiwuRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemsCfg.type));
        }
        else
        {
            gBiwuRewardGrid.m_frag_mask.SetActive(false);
        }

        View.SetLabelText(gBiwuRewardGrid.txt_reward_desc, itemDescInfo.name);
        // The item info is attached so OnClickRewardGrid can read its type and extra.
        UIContext.Attach(gBiwuRewardGrid.gameObject, itemDescInfo);
        UIEventListener.Get(gBiwuRewardGrid.gameObject).onClick = OnClickRewardGrid;
    }

    /// <summary>
    /// Only types 5 and 3 open a detail modal, with extra passed as the item id or the hero type
    /// id. A click on any other type only plays the sound.
    /// </summary>
    private void OnClickRewardGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        ItemMgr.ItemDescInfo itemDescInfo = UIContext.Get<ItemMgr.ItemDescInfo>(go);
        switch (itemDescInfo.type)
        {
            case 5:
                {
                    ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)itemDescInfo.extra);
                }
                break;
            case 3:
                {
                    ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)itemDescInfo.extra));
                }
                break;
        }
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    /// <summary>
    /// Clears the hiding flag so the next close is handled. The reward cells were already built
    /// during onShow.
    /// </summary>
    private void OnClickReward(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHidingReward = false;
        m_reward.SetActive(true);
    }

    private void OnClickCloseReward(GameObject go)
    {
        if (mHidingReward)
        {
            return;
        }
        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHidingReward = true;
        m_reward.SetActive(false);
    }

    private void OnClickCloseRank(GameObject go)
    {
        if (mHidingRank)
        {
            return;
        }
        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHidingRank = true;
        m_rank.SetActive(false);
    }


    /// <summary>
    /// Writes the player's own rank and score at once, then calls RequestTopRank(true). The ranking
    /// list itself is filled only later, in OnBiwuTopRankChanged.
    /// </summary>
    private void OnClickTopRank(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHidingRank = false;
        m_rank.SetActive(true);
        View.SetLabelText(txt_rank_self, Singleton<BiwuMgr>.Instance.Rank.ToString());
        View.SetLabelText(txt_score_self, Singleton<BiwuMgr>.Instance.Score.ToString());
        Singleton<BiwuMgr>.Instance.RequestTopRank(true);
    }


    /// <summary>
    /// go is null when onShow calls this directly, so no sound plays then. A click on the already
    /// active tab does nothing more.
    /// </summary>
    private void OnClickBtnBiwu(GameObject go)
    {
        if (go)
        {
            Singleton<AudioMgr>.Instance.PlayClickButton();
        }
        if (m_biwu.activeSelf)
        {
            return;
        }
        m_enemy.SetActive(false);
        m_biwu.SetActive(true);
        btn_biwu_off.SetActive(false);
        btn_biwu_on.SetActive(true);
        btn_enemy_off.SetActive(true);
        btn_enemy_on.SetActive(false);
    }


    /// <summary>
    /// Unlike the biwu tab, this handler plays the click sound before checking whether the enemy
    /// tab is already showing.
    /// </summary>
    private void OnClickBtnEnemy(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (m_enemy.activeSelf)
        {
            return;
        }
        m_enemy.SetActive(true);
        m_biwu.SetActive(false);
        btn_biwu_off.SetActive(true);
        btn_biwu_on.SetActive(false);
        btn_enemy_off.SetActive(false);
        btn_enemy_on.SetActive(true);
    }

    /// <summary>
    /// The event argument is ignored; the label is reread from RoleMgr.
    /// </summary>
    private void OnNailiChanged(int naili)
    {
        View.SetLabelText(txt_stamina, Singleton<RoleMgr>.Instance.Naili.ToString());
    }

    private void OnBiwuOpponentChanged()
    {
        fillOpponents(false);
    }

    /// <summary>
    /// Updates both the header and the ranking popup, even when the popup is closed, so opening it
    /// later shows the current rank.
    /// </summary>
    private void OnBiwuRankChanged()
    {
        View.SetLabelText(txt_rank_main, Singleton<BiwuMgr>.Instance.Rank.ToString());
        View.SetLabelText(txt_rank_self, Singleton<BiwuMgr>.Instance.Rank.ToString());
    }
    private void OnBiwuScoreChanged()
    {

        View.SetLabelText(txt_score_main, Singleton<BiwuMgr>.Instance.Score.ToString());
        View.SetLabelText(txt_score_self, Singleton<BiwuMgr>.Instance.Score.ToString());
    }

    private void OnClickOpponent(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        arena.msg.Player player = UIContext.Get<arena.msg.Player>(go);
        OpponentPanel.ShowArg showArg = new OpponentPanel.ShowArg();
        showArg.player = player;
        showArg.battleType = OpponentPanel.ShowArg.BattleType.BIWU_CHALLEAGE;
        ViewManager.GetInstance().ShowModalView<OpponentPanel>(-1, showArg);
    }

    /// <summary>
    /// Appends a single cell for the new enemy instead of rebuilding the whole list.
    /// </summary>
    private void OnBiwuAddEnemy(object obj)
    {
        arena.msg.Player player = obj as arena.msg.Player;
        UIScrollPanel scrollPanel = scp_enemy.GetComponent<UIScrollPanel>();
        GameObject go = scrollPanel.MakeCell();
        GBiwuEnemyCell gBiwuEnemyCell = go.GetComponent<GBiwuEnemyCell>();
        fillEnemy(gBiwuEnemyCell, player);
        scrollPanel.AddLast(go);
        scrollPanel.ReRange();
    }

    /// <summary>
    /// Removes only the first cell whose attached player has the given roleId, then re-lays out the
    /// list. If nothing matches, no cell is removed.
    /// </summary>
    private void OnBiwuRemoveEnemy(long roleId)
    {
        UIScrollPanel scrollPanel = scp_enemy.GetComponent<UIScrollPanel>();
        foreach (var go in scrollPanel.ListCell)
        {
            arena.msg.Player player = UIContext.Get<arena.msg.Player>(go);
            if (player.roleId == roleId)
            {
                scrollPanel.RemoveCell(go, true);
                break;
            }
        }
        scrollPanel.ReRange();
    }

    private void OnBiwuRefreshTimeChanged()
    {
        View.SetLabelText(txt_refresh_time, Utils.GetTimeString((int)(Consts.BIWU_REFRESH_INTERVAL_TIME + Singleton<BiwuMgr>.Instance.RefreshTime - Time.time + 0.5f)));
    }

    /// <summary>
    /// Blocks the refresh while less than the interval has passed since RefreshTime. With an
    /// interval of 600 and RefreshTime 100, a click at Time.time 500 shows TXT_CANNOT_REFRESH; a
    /// click at 700 sends the request.
    /// </summary>
    private void OnClickRefresh(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (Time.time - Singleton<BiwuMgr>.Instance.RefreshTime < Consts.BIWU_REFRESH_INTERVAL_TIME)
        {
            AlertBox.Show(TXT_CANNOT_REFRESH);
            return;
        }

        Singleton<BiwuMgr>.Instance.RefreshOpponent(true);
    }

    /// <summary>
    /// Text ids passed to Utils.GetString and AlertBox.Show.
    /// </summary>
    private const int TXT_REWARD_RANK = 401;

    private const int TXT_CANNOT_REFRESH = 402;

    private const int TXT_BIWU_FINISHED = 404;

    private const int TXT_OPPONENT_RANK = 405;

    private const int TXT_REWARD_RANK_LAST = 407;

    private const int TXT_GET_SCORE = 410;

    /// <summary>
    /// Once biwu has ended, the opponent slots display the top three, so they are refilled along
    /// with the ranking list.
    /// </summary>
    private void OnBiwuTopRankChanged()
    {
        if (!Singleton<BiwuMgr>.Instance.IsActive)
        {
            fillOpponents(false);
        }
        fillTopRank();
    }

    /// <summary>
    /// base.Awake runs first. Each transform.Find path must exist in the prefab, because the
    /// result's gameObject is read immediately. The panel registers itself with ViewManager after
    /// every reference has been resolved.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        txt_rank_main = transform.Find("info/rank/txt_rank_main").gameObject;
        txt_score_main = transform.Find("info/score/txt_score_main").gameObject;
        txt_stamina = transform.Find("info/stamina/txt_stamina").gameObject;
        txt_zhanli_main = transform.Find("info/zhanli/txt_zhanli_main").gameObject;
        m_mask_reward = transform.Find("reward/m_mask_reward").gameObject;
        m_reward = transform.Find("reward/m_reward").gameObject;
        btn_close_reward = transform.Find("reward/m_reward/btn_close_reward").gameObject;
        scp_reward = transform.Find("reward/m_reward/scp_reward").gameObject;
        // The cell template under each scroll panel gets its cell component if the prefab lacks
        // it.
        m_cell = View.AddComponentIfNotExist<GBiwuRewardCell>(transform.Find("reward/m_reward/scp_reward/panel/m_cell").gameObject);
        txt_hint = transform.Find("reward/m_reward/txt_hint").gameObject;
        m_mask_rank = transform.Find("rank/m_mask_rank").gameObject;
        m_rank = transform.Find("rank/m_rank").gameObject;
        btn_close_rank = transform.Find("rank/m_rank/btn_close_rank").gameObject;
        scp_rank = transform.Find("rank/m_rank/scp_rank").gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GBiwuRankCell>(transform.Find("rank/m_rank/scp_rank/panel/m_cell").gameObject);
        txt_rank_self = transform.Find("rank/m_rank/txt_rank_self").gameObject;
        txt_score_self = transform.Find("rank/m_rank/txt_score_self").gameObject;
        m_enemy = transform.Find("m_enemy").gameObject;
        scp_enemy = transform.Find("m_enemy/scp_enemy").gameObject;
        m_cell_1 = View.AddComponentIfNotExist<GBiwuEnemyCell>(transform.Find("m_enemy/scp_enemy/panel/m_cell").gameObject);
        m_biwu = transform.Find("m_biwu").gameObject;
        m_opponents = transform.Find("m_biwu/m_opponents").gameObject.GetComponent<UIGameObjectList>().objects;
        m_opponentsObj = transform.Find("m_biwu/m_opponents").gameObject;
        // GBiwuOpponent is added to the three grp_player objects if missing.
        grp_player_1 = View.AddComponentIfNotExist<GBiwuOpponent>(transform.Find("m_biwu/m_opponents/grp_player_1").gameObject);
        grp_player_2 = View.AddComponentIfNotExist<GBiwuOpponent>(transform.Find("m_biwu/m_opponents/grp_player_2").gameObject);
        grp_player_3 = View.AddComponentIfNotExist<GBiwuOpponent>(transform.Find("m_biwu/m_opponents/grp_player_3").gameObject);
        btn_rank = transform.Find("m_biwu/rank/btn_rank").gameObject;
        m_refresh = transform.Find("m_biwu/m_refresh").gameObject;
        btn_refresh = transform.Find("m_biwu/m_refresh/btn_refresh").gameObject;
        txt_refresh_time = transform.Find("m_biwu/m_refresh/txt_refresh_time").gameObject;
        btn_reward = transform.Find("m_biwu/reward/btn_reward").gameObject;
        txt_biwu_finished = transform.Find("m_biwu/txt_biwu_finished").gameObject;
        txt_hint_0 = transform.Find("m_biwu/txt_hint").gameObject;
        btn_biwu_on = transform.Find("select/tag/btn_biwu_on").gameObject;
        btn_biwu_off = transform.Find("select/tag/btn_biwu_off").gameObject;
        btn_enemy_on = transform.Find("select/tag/btn_enemy_on").gameObject;
        btn_enemy_off = transform.Find("select/tag/btn_enemy_off").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
