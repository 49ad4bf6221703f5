/*
 * Drives the arena screen: five tabs (battle opponents, world rank, friend rank, reputation
 * exchange and battle record) share one panel, and functionIndex records which tab is active so
 * that UpdateBtnStatus and HideAll can switch the highlighted tab button and the visible section.
 * Each list is a UIScrollPanel2 that is cleared and then Reset with a row count and a fill
 * callback, which reads data cached in a field or fetched from ArenaMgr or config. Server replies
 * arrive through event and message handlers that onShow subscribes and onHide unsubscribes,
 * alongside a one-second countdown timer. onInit relies on the objects Awake looked up, and onShow
 * relies on the tab maps onInit builds.
 */
using arena.msg;
using UnityEngine;
using cfg;
using System;
using Net;
using System.Collections.Generic;
using battle.msg;
using formation.msg;
using System.Collections;
using packages.msg;
using equipment.msg;
using hero.msg;
using battlelogic;

public class JJCPanel : View
{
    /// <summary>
    /// Identifies the five tabs; it is used as the key of btnOnDic and btnOffDic and as the value
    /// of functionIndex.
    /// </summary>
    enum FunctionIndex
    {
        Battle, WorldRank, FriendRank, Exchange, Record
    }

    /// <summary>
    /// The active tab. It persists across onShow calls, so returning from a child view reopens the
    /// same tab.
    /// </summary>
    private FunctionIndex functionIndex;
    /// <summary>
    /// Id returned by TimeUtil.RepeatCall. 0 means no timer is running, and onHide relies on that
    /// to cancel at most once.
    /// </summary>
    private int mTimerId = 0;
    /// <summary>
    /// Last opponent list received, already sorted and containing the player. FillOpponentCell
    /// indexes into it, so it must be assigned before the scroll panel is Reset.
    /// </summary>
    private SGetJJOpponent sGetJjOpponent;
    /// <summary>
    /// Last world ranking received, sorted by rank. FillWorldRankCell reads rows from it by cell
    /// index.
    /// </summary>
    private SWorldJJCRank sWorldJjcRank;
    /// <summary>
    /// Friend-rank rows built by FillFriends: friends that have a rank plus one entry for the
    /// player, sorted by rank.
    /// </summary>
    private List<global::friend.msg.Friend> friends;

    private GameObject m_record;
    private GameObject scp_record;
    private GTianTiRecord m_cell;
    private GameObject btn_battleOn;
    private GameObject btn_exchangeOn;
    private GameObject btn_friendRankOn;
    private GameObject btn_recordOn;
    private GameObject btn_worldRankOn;
    private GameObject btn_battleOff;
    private GameObject btn_exchangeOff;
    private GameObject btn_friendRankOff;
    private GameObject btn_recordOff;
    private GameObject btn_worldRankOff;
    private GameObject m_award;
    private GameObject txt_hint;
    private GameObject txt_time;
    private GameObject m_battle;
    private GameObject scp_battle;
    private GJJCBattleCell m_cell_0;
    private GameObject m_friendRank;
    private GameObject scp_friendRank;
    private GFriendRankCell m_cell_1;
    private GameObject m_worldRank;
    private GameObject scp_worldRank;
    private GJJCWorldRankCell m_cell_2;
    private GameObject m_exchange;
    private GameObject scp_exchange;
    private GJJCExchangeCell m_cell_3;
    private GameObject m_playerInfo;
    private GameObject txt_rank;
    private GameObject txt_reputation;
    private GameObject txt_junling;
    private GameObject btn_back;

    /// <summary>
    /// Highlighted tab buttons keyed by tab. Exactly one of them is shown, the one for
    /// functionIndex.
    /// </summary>
    private Dictionary<FunctionIndex, GameObject> btnOnDic = new Dictionary<FunctionIndex, GameObject>();
    /// <summary>
    /// Clickable tab buttons keyed by tab. All are shown except the one for the active tab.
    /// </summary>
    private Dictionary<FunctionIndex, GameObject> btnOffDic = new Dictionary<FunctionIndex, GameObject>();

    /// <summary>
    /// Text ids passed to AlertBox.Show and Utils.GetString.
    /// </summary>
    static readonly int NOT_ENOUGH_REPUTATION_TIP = 811;
    static readonly int JJC_WIN_TIP_ID = 408;
    static readonly int JJC_LOSE_TIP_ID = 409;
    static readonly int CHALLEAGE_SELF_TIP_ID = 411;
    static readonly int RECORD_LOSE_ID = 416;
    static readonly int RECORD_WIN_ID = 417;
    static readonly int RECORD_LOSE_RANK_CHANGED_ID = 419;
    static readonly int TIME_ID = 418;

    /// <summary>
    /// Second counts used by GetTime: 86400, 3600 and 60.
    /// </summary>
    readonly int SECONDS_OF_DAY = 24 * 60 * 60;
    readonly int SECONDS_OF_HOUR = 60 * 60;
    readonly int SECONDS_OF_MINUTE = 60;

    /// <summary>
    /// Prepended to a price label when the player cannot afford the exchange.
    /// </summary>
    readonly string NOT_ENOUGH_CREDIT_COLOR_PREFIX  =  "[ff0000]";



    /// <summary>
    /// Caches child objects by hierarchy path. If a path is renamed, Find returns null and reading
    /// .gameObject throws, so these strings must follow the prefab. Row templates get their cell
    /// component added if it is missing, so the Fill methods can rely on GetComponent.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_record = transform.Find("record/m_record").gameObject;
        scp_record = transform.Find("record/m_record/scp_record").gameObject;
        m_cell = AddComponentIfNotExist<GTianTiRecord>(transform.Find("record/m_record/scp_record/panel/m_cell").gameObject);
        btn_battleOn = transform.Find("select/tag/btn_battleOn").gameObject;
        btn_exchangeOn = transform.Find("select/tag/btn_exchangeOn").gameObject;
        btn_friendRankOn = transform.Find("select/tag/btn_friendRankOn").gameObject;
        btn_recordOn = transform.Find("select/tag/btn_recordOn").gameObject;
        btn_worldRankOn = transform.Find("select/tag/btn_worldRankOn").gameObject;
        btn_battleOff = transform.Find("select/tag1/btn_battleOff").gameObject;
        btn_exchangeOff = transform.Find("select/tag1/btn_exchangeOff").gameObject;
        btn_friendRankOff = transform.Find("select/tag1/btn_friendRankOff").gameObject;
        btn_recordOff = transform.Find("select/tag1/btn_recordOff").gameObject;
        btn_worldRankOff = transform.Find("select/tag1/btn_worldRankOff").gameObject;
        m_award = transform.Find("m_award").gameObject;
        txt_hint = transform.Find("m_award/reward/txt_hint").gameObject;
        txt_time = transform.Find("m_award/reward/txt_time").gameObject;
        m_battle = transform.Find("m_battle").gameObject;
        scp_battle = transform.Find("m_battle/scp_battle").gameObject;
        m_cell_0 = AddComponentIfNotExist<GJJCBattleCell>(transform.Find("m_battle/scp_battle/panel/m_cell").gameObject);
        m_friendRank = transform.Find("m_friendRank").gameObject;
        scp_friendRank = transform.Find("m_friendRank/friend_list/scp_friendRank").gameObject;
        m_cell_1 = AddComponentIfNotExist<GFriendRankCell>(transform.Find("m_friendRank/friend_list/scp_friendRank/panel/m_cell").gameObject);
        m_worldRank = transform.Find("m_worldRank").gameObject;
        scp_worldRank = transform.Find("m_worldRank/rank_list/scp_worldRank").gameObject;
        m_cell_2 = AddComponentIfNotExist<GJJCWorldRankCell>(transform.Find("m_worldRank/rank_list/scp_worldRank/panel/m_cell").gameObject);
        m_exchange = transform.Find("m_exchange").gameObject;
        scp_exchange = transform.Find("m_exchange/reward_list/scp_exchange").gameObject;
        m_cell_3 = AddComponentIfNotExist<GJJCExchangeCell>(transform.Find("m_exchange/reward_list/scp_exchange/panel/m_cell").gameObject);
        m_playerInfo = transform.Find("m_playerInfo").gameObject;
        txt_rank = transform.Find("m_playerInfo/rank/txt_rank").gameObject;
        txt_reputation = transform.Find("m_playerInfo/reputation/txt_reputation").gameObject;
        txt_junling = transform.Find("m_playerInfo/junling/txt_junling").gameObject;
        btn_back = transform.Find("pre/btn_back").gameObject;
        // Registers the panel with ViewManager after every reference is cached.
        ViewManager.GetInstance().addView(this);
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// Wires click handlers and builds the tab maps. Only the "Off" buttons receive handlers,
    /// because an "On" button is only shown for the tab that is already active.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_back).onClick = OnClickBack;

        UIEventListener.Get(btn_battleOff).onClick = OnClickBattle;
        UIEventListener.Get(btn_exchangeOff).onClick = OnClickExchange;
        UIEventListener.Get(btn_friendRankOff).onClick = OnClickFriendRank;
        UIEventListener.Get(btn_worldRankOff).onClick = OnClickWorldRank;
        UIEventListener.Get(btn_recordOff).onClick = OnClickBattleRecord;

        m_playerInfo.SetActive(true);
        m_award.SetActive(true);

        // Hides every section. onShow later turns on whichever one the active tab needs.
        HideAll();
        // The maps are cleared before filling, so repeated init calls still leave exactly five
        // entries in each.
        btnOnDic.Clear();
        btnOnDic[FunctionIndex.Battle] = btn_battleOn;
        btnOnDic[FunctionIndex.WorldRank] = btn_worldRankOn;
        btnOnDic[FunctionIndex.FriendRank] = btn_friendRankOn;
        btnOnDic[FunctionIndex.Exchange] = btn_exchangeOn;
        btnOnDic[FunctionIndex.Record] = btn_recordOn;

        btnOffDic.Clear();
        btnOffDic[FunctionIndex.Battle] = btn_battleOff;
        btnOffDic[FunctionIndex.WorldRank] = btn_worldRankOff;
        btnOffDic[FunctionIndex.FriendRank] = btn_friendRankOff;
        btnOffDic[FunctionIndex.Exchange] = btn_exchangeOff;
        btnOffDic[FunctionIndex.Record] = btn_recordOff;
    }

    /// <summary>
    /// childView is null when the panel is opened fresh, which resets to the Battle tab and
    /// requests opponents. Otherwise it is returning from a child view, keeps the previous tab and
    /// skips the opponent request.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        // Fires the optional open notification only when a listener is attached.
        if (FunctionActivateEvent.OnOpenTianti != null)
        {
            FunctionActivateEvent.OnOpenTianti();
        }

        // Every subscription here has a matching removal in onHide. Without that, the handlers
        // would keep firing on a hidden panel and be added twice on the next show.
        ArenaEvent.exchangeSucc += OnExchangeSucc;
        ArenaEvent.rankChanged += OnRankChanged;
        ArenaEvent.reputationChanged += OnReputationChanged;
        ArenaEvent.onGetJJCOpponent += OnSGetJJOpponent;
        ArenaEvent.updateFriendRank += OnUpdateFriendRank;
        ArenaEvent.showBattleRecordHint += ShowBattleRecordHint;

        SWorldJJCRank.handler += OnSWorldJJCRank;
        SChallenge.handler += OnSChallenge;
        RoleEvent.nailiChanged += OnNailiChanged;

        SetBasicInfo();

        // Calls UpdateTime immediately and then every second. The id is kept so onHide can cancel
        // it.
        mTimerId = TimeUtil.RepeatCall(0, 1, UpdateTime, null);

        if (childView == null)
        {
            functionIndex = FunctionIndex.Battle;
        } 
        else 
        {
            // The expected count is the friend manager's list plus one for the player's own row. A
            // mismatch means the friend list changed while a child view was open, so the rows are
            // rebuilt. For example, 4 friends give an expected 5 rows.
            if (functionIndex == FunctionIndex.FriendRank && friends.Count != FriendMgr.Instance.GetFriends().Count + 1)
            {
                FillFriends();
            }
        }

        // Only the Battle tab is re-shown here. After returning from a child view, other tabs keep
        // the section state they had.
        if (functionIndex == FunctionIndex.Battle)
        {
            HideAll();
            m_battle.SetActive(true);

            if (childView == null)
            {
                ArenaMgr.Instance.GetOpponent();
            }
        }

        UpdateBtnStatus();

        // The flag is consumed by setting it to false, so the win or lose alert appears only once
        // per fight result.
        if (ArenaMgr.Instance.GainJJCReputation)
        {
            ArenaMgr.Instance.GainJJCReputation = false;
            if (ArenaMgr.Instance.Win)
            {
                AlertBox.Show(JJC_WIN_TIP_ID, ArenaMgr.Instance.GainReputation);
            }
            else
            {
                AlertBox.Show(JJC_LOSE_TIP_ID, ArenaMgr.Instance.GainReputation);
            }
            // Animates the reputation label from its value before the gain up to the current
            // value. For example, with Reputation 1200 and GainReputation 50, it counts from 1150
            // to 1200.
            StartCoroutine(Utils.NumberChange(ArenaMgr.Instance.Reputation - ArenaMgr.Instance.GainReputation, ArenaMgr.Instance.Reputation, 12, txt_reputation, 0.05f));
        }
    }

    /// <summary>
    /// Removes everything onShow added and stops the countdown timer. mTimerId is reset to 0 so a
    /// second hide does not cancel again.
    /// </summary>
    protected override void onHide(Type childView = null)
    {
        ArenaEvent.exchangeSucc -= OnExchangeSucc;
        ArenaEvent.rankChanged -= OnRankChanged;
        ArenaEvent.reputationChanged -= OnReputationChanged;
        ArenaEvent.onGetJJCOpponent -= OnSGetJJOpponent;
        ArenaEvent.updateFriendRank -= OnUpdateFriendRank;

        SWorldJJCRank.handler -= OnSWorldJJCRank;
        SChallenge.handler -= OnSChallenge;
        RoleEvent.nailiChanged -= OnNailiChanged;
        ArenaEvent.showBattleRecordHint -= ShowBattleRecordHint;

        if (mTimerId != 0)
        {
            TimeUtil.CancelCall(mTimerId);
            mTimerId = 0;
        }
    }

    /// <summary>
    /// Fill callback for the friend-rank scroll panel. A negative index is ignored. The row's data
    /// comes from the friends list built by FillFriends.
    /// </summary>
    private void FillFriendRankCell(GameObject go, int cellIndex)
    {
        if (cellIndex >= 0)
        {
            global::friend.msg.Friend friend = this.friends[cellIndex];

            GFriendRankCell cell = go.GetComponent<GFriendRankCell>();
            SetLabelText(cell.txt_level, friend.level.ToString());
            SetLabelText(cell.txt_name, friend.name);
            SetLabelText(cell.txt_rank, friend.jjcRank.ToString());
            SetLabelText(cell.txt_zhanli, friend.zhanli.ToString());

            // The head icon comes from the first troop marked isMain. If no troop is main, the
            // head and frame sprites are left unchanged.
            int troopCount = friend.troops.Count;
            for (int fTroopIndex = 0; fTroopIndex < troopCount; fTroopIndex++)
            {
                global::friend.msg.Troop troop = friend.troops[fTroopIndex];
                if (troop.isMain)
                {
                    cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(troop.heroTypeId);
                    cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
                    SetUISpriteName(cell.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
                    SetUISpriteName(cell.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality));
                    break;
                }
            }

            // Money and reputation shown are the rewards ArenaMgr gives for the friend's current
            // rank.
            SetLabelText(cell.txt_money, ArenaMgr.Instance.GetRankMoney(friend.jjcRank).ToString());
            SetLabelText(cell.txt_reputation, ArenaMgr.Instance.GetRankReputation(friend.jjcRank).ToString());

            // Stores the role id on the button. OnClickReviewFriendDetail reads it back as a long.
            UIContext.Attach(cell.btn_review, friend.roleId);
            UIEventListener.Get(cell.btn_review).onClick = OnClickReviewFriendDetail;

            // The player's own row, which FillFriends adds, uses the self background instead of
            // the other one.
            bool isPlayer = friend.roleId == RoleMgr.Instance.RoleId;
            cell.m_otherBg.SetActive(!isPlayer);
            cell.m_selfBg.SetActive(isPlayer);
        }
    }

    /// <summary>
    /// Fill callback for the opponent list in sGetJjOpponent. A roleId of 0 or less marks an NPC
    /// opponent. NPCs get the NPC badge, and their head icon comes from NpcCfg instead of HeroCfg.
    /// </summary>
    private void FillOpponentCell(GameObject go, int cellIndex)
    {
        if (cellIndex >= 0)
        {
            arena.msg.Player p = sGetJjOpponent.players[cellIndex];

            GJJCBattleCell cell = go.GetComponent<GJJCBattleCell>();

            cell.m_npc.SetActive(p.roleId <= 0);

            // Attaches the whole Player object, which OnClickStartBattle reads back to choose
            // between a real-player and an NPC challenge.
            UIContext.Attach(cell.btn_challenge, p);

            // On the player's own row the challenge button is swapped for a formation button, so
            // the player cannot challenge themself from the list.
            if (p.roleId == RoleMgr.Instance.RoleId)
            {
                UIEventListener.Get(cell.btn_formation).onClick = OnClickFormation;
                cell.btn_formation.SetActive(true);
                cell.btn_challenge.SetActive(false);
            }
            else
            {
                UIEventListener.Get(cell.btn_challenge).onClick = OnClickStartBattle;
                cell.btn_formation.SetActive(false);
                cell.btn_challenge.SetActive(true);
            }

            // Uses only the first main troop, with the same NPC or hero lookup split as the roleId
            // check above.
            int troopCount = p.troops.Count;
            for (int tIndex = 0; tIndex < troopCount; tIndex++)
            {
                formation.msg.Troop troop = p.troops[tIndex];
                if (troop.isMain) 
                {
                    cfg.HeroModelCfg heroModelCfg = null;
                    int quality = 0;
                    if (p.roleId > 0)
                    {
                        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(troop.heroTypeId);
                        heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
                        quality = heroCfg.quality;
                    }
                    else
                    {
                        cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(troop.heroTypeId);
                        heroModelCfg = cfg.HeroModelCfg.Get(npcCfg.modelId);
                        quality = npcCfg.quality;
                    }
                    SetUISpriteName(cell.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
                    SetUISpriteName(cell.m_headFrame, HeroMgr.GetHeadFrameName(quality));
                    break;
                }
            }

            SetLabelText(cell.txt_rank, p.rank.ToString());
            SetLabelText(cell.txt_name, p.name);
            SetLabelText(cell.txt_zhanli, p.zhanli.ToString());
            SetLabelText(cell.txt_level, p.level.ToString());
            SetLabelText(cell.txt_money, ArenaMgr.Instance.GetRankMoney(p.rank).ToString());
            SetLabelText(cell.txt_reputation, ArenaMgr.Instance.GetRankReputation(p.rank).ToString());

            bool isPlayer = p.roleId == RoleMgr.Instance.RoleId;
            cell.m_otherBg.SetActive(!isPlayer);
            cell.m_selfBg.SetActive(isPlayer);
        }
    }

    /// <summary>
    /// Fill callback for the exchange list, with index into ExchangeCfg.GetAllList(). Icon, frame
    /// and name all come from the first entry of the exchange's drop, so any further drop entries
    /// are not shown on the row.
    /// </summary>
    private void FillExchangeCell(GameObject go, int index)
    {
        if (index >= 0)
        {
            cfg.ExchangeCfg exchangeCfg = cfg.ExchangeCfg.GetAllList()[index];

            GJJCExchangeCell cell = go.GetComponent<GJJCExchangeCell>();

            // Both the button and the icon carry the exchange id, which the click handlers read
            // back as an int.
            UIEventListener.Get(cell.btn_exchange).onClick = OnClickExchangeButton;
            UIContext.Attach(cell.btn_exchange, exchangeCfg.id);

            UIEventListener.Get(cell.m_icon).onClick = OnClickExchangeIcon;
            UIContext.Attach(cell.m_icon, exchangeCfg.id);


            packages.msg.DropDetail detail = ItemMgr.Instance.GetDropDetail(exchangeCfg.dropId);
            List<ItemMgr.ItemDescInfo> detailInfo = ItemMgr.Instance.GetDropDetailInfo(detail);
            ItemMgr.ItemDescInfo firstItem = detailInfo[0];
            // For non-hero drops the icon sprite comes from the drop info. Items also get a frame
            // from their type id and a fragment mask when they are hero or equipment fragments.
            // Equipment gets a frame by quality. Other drop types show only the icon.
            if (firstItem.type != DropType.Hero)
            {
                View.SetUISpriteName(cell.m_icon, firstItem.icon);
                if (firstItem.type == DropType.Item)
                {
                    int itemTypeId = (int)firstItem.extra;
                    cfg.ItemsCfg item = cfg.ItemsCfg.Get(itemTypeId);
                    SetUISpriteName(cell.m_frame, ItemMgr.GetItemFrameSpriteName(itemTypeId));
                    cell.m_frag_mask.SetActive(item.type == ItemType.HeroFrag || item.type == ItemType.EuipFrag);
                    SetUISpriteName(cell.m_frag_mask, ItemMgr.GetFragAtlasSprite(item.type));
                }
                else
                {
                    cell.m_frag_mask.SetActive(false);
                    if (firstItem.type == DropType.Equip)
                    {
                        cfg.EquipmentCfg equip = cfg.EquipmentCfg.Get((int)firstItem.extra);
                        View.SetUISpriteName(cell.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equip.quality));
                    }
                }
            }
            else
            {
                // Hero drops take their head sprite and quality frame from HeroCfg and
                // HeroModelCfg, the same way the rank rows do.
                cell.m_frag_mask.SetActive(false);
                int heroTypeId = (int)firstItem.extra;
                cfg.HeroCfg hero = cfg.HeroCfg.Get((int)firstItem.extra);
                cfg.HeroModelCfg model = HeroModelCfg.Get(hero.modelId);
                View.SetUISpriteName(cell.m_icon, model.headAtlas, model.headSprite);
                View.SetUISpriteName(cell.m_frame, HeroMgr.GetHeadFrameName(hero.quality));
            }

            SetLabelText(cell.txt_des, exchangeCfg.desc);
            SetLabelText(cell.txt_name, firstItem.name);
            // The price is marked when the cost exceeds current reputation. For example, with
            // reputation 500 and a cost of 800 the label becomes the prefix followed by "800",
            // while a cost of 500 shows plain "500".
            if (ArenaMgr.Instance.Reputation >= exchangeCfg.reputation)
            {
                SetLabelText(cell.txt_price, exchangeCfg.reputation.ToString());
            }
            else
            {
                SetLabelText(cell.txt_price, NOT_ENOUGH_CREDIT_COLOR_PREFIX + exchangeCfg.reputation.ToString());
            }

        }
    }

    /// <summary>
    /// Refreshes only the price label of an existing exchange row. OnReputationChanged uses it so a
    /// reputation change does not rebuild icons and handlers.
    /// </summary>
    private void UpdateExchangeCell(GameObject go, int index)
    {
        if (index >= 0)
        {
            cfg.ExchangeCfg exchangeCfg = cfg.ExchangeCfg.GetAllList()[index];
            GJJCExchangeCell cell = go.GetComponent<GJJCExchangeCell>();
            if (ArenaMgr.Instance.Reputation >= exchangeCfg.reputation)
            {
                SetLabelText(cell.txt_price, exchangeCfg.reputation.ToString());
            }
            else
            {
                SetLabelText(cell.txt_price, NOT_ENOUGH_CREDIT_COLOR_PREFIX + exchangeCfg.reputation.ToString());
            }
        }
    }

    /// <summary>
    /// Fill callback for the battle record list from ArenaMgr.GetBattleRecord(). The text id is
    /// chosen from challengeInfo.win and then rankChanged, and only the rank-changed text also
    /// receives the rank.
    /// </summary>
    private void FillRecordCell(GameObject go, int index)
    {
        if (index >= 0)
        {
            ArenaMgr.Bundle cr = ArenaMgr.Instance.GetBattleRecord()[index];
            GTianTiRecord cell = go.GetComponent<GTianTiRecord>();

            if (cr.challengeInfo.win)
            {
                if (!cr.challengeInfo.rankChanged)
                {
                    SetLabelText(cell.txt_info, Utils.GetString(RECORD_LOSE_ID, cr.challengeInfo.name));
                }
                else
                {
                    SetLabelText(cell.txt_info, Utils.GetString(RECORD_LOSE_RANK_CHANGED_ID, cr.challengeInfo.name, cr.challengeInfo.rank));
                }
            }
            else
            {
                SetLabelText(cell.txt_info, Utils.GetString(RECORD_WIN_ID, cr.challengeInfo.name));
            }
            
            // The age passed to GetTime is challengeInfo.time plus the seconds elapsed since
            // syncTime. For example, a time of 300 plus 60 elapsed seconds gives 360, which
            // formats as 6 minutes.
            SetLabelText(cell.txt_time, Utils.GetString(TIME_ID, GetTime((int)(RealTime.time - cr.syncTime + cr.challengeInfo.time))));
        }
    }

    /// <summary>
    /// Fill callback for the world ranking in sWorldJjcRank, using the same head lookup as the
    /// opponent rows.
    /// </summary>
    private void FillWorldRankCell(GameObject go, int cellIndex)
    {
        if (cellIndex >= 0)
        {
            arena.msg.Player p = sWorldJjcRank.players[cellIndex];
            GJJCWorldRankCell cell = go.GetComponent<GJJCWorldRankCell>();

            int troopCount = p.troops.Count;

            for (int tIndex = 0; tIndex < troopCount; tIndex++)
            {
                formation.msg.Troop troop = p.troops[tIndex];
                if (troop.isMain)
                {
                    cfg.HeroModelCfg heroModelCfg = null;
                    int quality = 0;
                    if (p.roleId > 0)
                    {
                        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(troop.heroTypeId);
                        heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
                        quality = heroCfg.quality;
                    }
                    else
                    {
                        cfg.NpcCfg npcCfg = cfg.NpcCfg.Get(troop.heroTypeId);
                        heroModelCfg = cfg.HeroModelCfg.Get(npcCfg.modelId);
                        quality = npcCfg.quality;
                    }
                    SetUISpriteName(cell.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
                    SetUISpriteName(cell.m_headFrame, HeroMgr.GetHeadFrameName(quality));
                    break;
                }
            }

            // Ranks 1 to 3 show the top-rank label and hide the plain one. Both labels receive the
            // text, so either can be shown. For example, rank 3 uses txt_top_rank and rank 4 uses
            // txt_rank.
            bool isTop = p.rank <= 3;
            cell.txt_rank.SetActive(!isTop);
            cell.txt_top_rank.SetActive(isTop);

            SetLabelText(cell.txt_rank, p.rank.ToString());
            SetLabelText(cell.txt_top_rank, p.rank.ToString());
            SetLabelText(cell.txt_name, p.name);
            SetLabelText(cell.txt_zhanli, p.zhanli.ToString());
            SetLabelText(cell.txt_level, p.level.ToString());
            SetLabelText(cell.txt_money, ArenaMgr.Instance.GetRankMoney(p.rank).ToString());
            SetLabelText(cell.txt_reputation, ArenaMgr.Instance.GetRankReputation(p.rank).ToString());

            bool isPlayer = p.roleId == RoleMgr.Instance.RoleId;
            cell.m_otherBg.SetActive(!isPlayer);
            cell.m_selfBg.SetActive(isPlayer);

            // Both buttons carry the role id. Only one is visible: the formation button on the
            // player's own row, the info button elsewhere.
            UIContext.Attach(cell.btn_formation, p.roleId);
            UIContext.Attach(cell.btn_info, p.roleId);
            cell.btn_info.SetActive(!isPlayer);
            cell.btn_formation.SetActive(isPlayer);
            cell.m_npc.SetActive(p.roleId <= 0);

            UIEventListener.Get(cell.btn_info).onClick = OnClickWorldRankFormation;
            UIEventListener.Get(cell.btn_formation).onClick = OnClickFormation;
        }
    }

    /// <summary>
    /// Shows the highlighted button for functionIndex and the clickable buttons for the other four
    /// tabs. This relies on both maps holding all five tabs, as onInit sets up.
    /// </summary>
    private void UpdateBtnStatus()
    {
        foreach (KeyValuePair<FunctionIndex, GameObject> kv in btnOnDic)
        {
            if (kv.Key == functionIndex)
            {
                kv.Value.SetActive(true);
            }
            else
            {
                kv.Value.SetActive(false);
            }
        }

        foreach (KeyValuePair<FunctionIndex, GameObject> kv in btnOffDic)
        {
            if (kv.Key == functionIndex)
            {
                kv.Value.SetActive(false);
            }
            else
            {
                kv.Value.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Keeps the stamina label in step with RoleEvent.nailiChanged.
    /// </summary>
    private void OnNailiChanged(int naili)
    {
        SetLabelText(txt_junling, naili.ToString());
    }

    /// <summary>
    /// Handles a challenge reply by showing the tip and asking the server for a fresh opponent
    /// list, so the list reflects the changed ranking.
    /// </summary>
    private void OnSChallenge(SChallenge msg)
    {
        AlertBox.Show(CHALLEAGE_SELF_TIP_ID);
        CGetJJOpponent cmsg = new CGetJJOpponent();
        OnlineMgr.Ins.Send(cmsg, typeof(SGetJJOpponent));
    }

    /// <summary>
    /// Calls ReviewBattleRecord before the list is filled, then switches to the Record tab.
    /// </summary>
    private void OnClickBattleRecord(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        ArenaMgr.Instance.ReviewBattleRecord();

        functionIndex = FunctionIndex.Record;
        UpdateBtnStatus();
        HideAll();

        FillBattleRecord();

        m_record.SetActive(true);

    }

    /// <summary>
    /// Cleared first so no rows from the previous fill remain. The row count comes from the current
    /// battle record.
    /// </summary>
    private void FillBattleRecord()
    {
        UIScrollPanel2 scp = scp_record.GetComponent<UIScrollPanel2>();
        scp.Clear();
        scp.Reset(ArenaMgr.Instance.GetBattleRecord().Count, FillRecordCell, null);
    }

    /// <summary>
    /// Subscribed to showBattleRecordHint; the handler does nothing.
    /// </summary>
    private void ShowBattleRecordHint()
    {
    }

    private void OnClickBack(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        Hide();
    }

    /// <summary>
    /// Any rank change refreshes rank, reputation and stamina together through SetBasicInfo.
    /// </summary>
    private void OnRankChanged(int rank)
    {
        SetBasicInfo();
    }

    /// <summary>
    /// Raised through ArenaEvent.updateFriendRank. This is how the list requested in
    /// OnClickFriendRank gets built.
    /// </summary>
    private void OnUpdateFriendRank()
    {
        FillFriends();
    }

    /// <summary>
    /// Rebuilds the friend-rank rows. Friends with a jjcRank of 0 or less are skipped. The player
    /// is then added as a synthesized Friend built from role, arena and formation data, so the
    /// player always appears even without a rank. Rows are sorted ascending by rank before the
    /// panel is Reset: for example, friends ranked 20 and 3 with the player at 7 show as 3, 7, 20.
    /// </summary>
    private void FillFriends()
    {
        UIScrollPanel2 scp = scp_friendRank.GetComponent<UIScrollPanel2>();
        scp.Clear();
        if (friends != null)
        {
            friends.Clear();
        }
        friends = new List<global::friend.msg.Friend>();

        foreach(global::friend.msg.Friend friend in FriendMgr.Instance.GetFriends())
        {
            if (friend.jjcRank > 0)
            {
                friends.Add(friend);
            }
        }

        // 添加自己的副本
        global::friend.msg.Friend selfAsFriend = new global::friend.msg.Friend();
        selfAsFriend.name = RoleMgr.Instance.RoleName;
        selfAsFriend.level = RoleMgr.Instance.Level;
        selfAsFriend.jjcRank = ArenaMgr.Instance.Rank;
        selfAsFriend.roleId = RoleMgr.Instance.RoleId;
        selfAsFriend.zhanli = RoleMgr.Instance.GetZhanli();
        // Copies only hero type and main flag from each formation troop, which is all that
        // FillFriendRankCell reads.
        foreach (formation.msg.Troop troop in FormationMgr.Instance.GetFormation().troops)
        {
            global::friend.msg.Troop temp = new global::friend.msg.Troop();
            temp.heroTypeId = troop.heroTypeId;
            temp.isMain = troop.isMain;
            selfAsFriend.troops.Add(temp);
        }
        friends.Add(selfAsFriend);

        friends.Sort(new RankComparor());

        scp.Reset(friends.Count, FillFriendRankCell, null);
    }



    /// <summary>
    /// Updates the header. If the exchange tab is visible, it also recolors every price for the new
    /// balance.
    /// </summary>
    private void OnReputationChanged(int reputation)
    {
        SetBasicInfo();

        if (m_exchange.activeSelf)
        {
            UIScrollPanel2 scp = scp_exchange.GetComponent<UIScrollPanel2>();
            scp.UpdateAllCell(UpdateExchangeCell);
        }
    }

    /// <summary>
    /// Orders friends ascending by jjcRank, so the best rank comes first.
    /// </summary>
    class RankComparor : IComparer<global::friend.msg.Friend>
    {
        public int Compare(global::friend.msg.Friend x, global::friend.msg.Friend y)
        {
            return x.jjcRank - y.jjcRank;
        }
    }

    /// <summary>
    /// Writes rank, reputation and stamina into the header and makes sure the header is visible.
    /// </summary>
    private void SetBasicInfo()
    {
        m_playerInfo.SetActive(true);
        SetLabelText(txt_rank, ArenaMgr.Instance.Rank.ToString());
        SetLabelText(txt_reputation, ArenaMgr.Instance.Reputation.ToString());
        SetLabelText(txt_junling, RoleMgr.Instance.Naili.ToString());
    }

    /// <summary>
    /// Turns off all five sections. Every tab switch calls this and then enables exactly one
    /// section.
    /// </summary>
    private void HideAll()
    {
        m_battle.SetActive(false);
        m_exchange.SetActive(false);
        m_friendRank.SetActive(false);
        m_worldRank.SetActive(false);
        m_record.SetActive(false);
    }

    /// <summary>
    /// Switches to the exchange tab and rebuilds its list with one row per ExchangeCfg entry. No
    /// server request is needed.
    /// </summary>
    private void OnClickExchange(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        functionIndex = FunctionIndex.Exchange;
        UpdateBtnStatus();
        HideAll();

        m_exchange.SetActive(true);

        UIScrollPanel2 scp = scp_exchange.GetComponent<UIScrollPanel2>();
        scp.Clear();
        scp.Reset(cfg.ExchangeCfg.GetAllList().Count, FillExchangeCell, null);
    }

    /// <summary>
    /// Opens a detail view for the first drop entry of the exchange, chosen by drop type. Drop
    /// types other than item, hero and equipment open nothing.
    /// </summary>
    private void OnClickExchangeIcon(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        int exchangeId = UIContext.Get<int>(go);
        cfg.ExchangeCfg exCfg = cfg.ExchangeCfg.Get(exchangeId);
        DropDetail detail = ItemMgr.Instance.GetDropDetail(exCfg.dropId);
        List<ItemMgr.ItemDescInfo> detailInfo = ItemMgr.Instance.GetDropDetailInfo(detail);
        ItemMgr.ItemDescInfo firstItem = detailInfo[0];
        switch (firstItem.type)
        {
            case DropType.Item:
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)firstItem.extra);
                break;
            case DropType.Hero:
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)firstItem.extra));
                break;
            case DropType.Equip:
                EquipContext ec = new EquipContext();
                ec.equipTypeId = (int)firstItem.extra;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, ec);
                break;
        }
    }

    /// <summary>
    /// Checks reputation, then ArenaMgr.CanExchange, and only then sends CJJCExchange. A shortfall
    /// shows a tip. A CanExchange refusal returns silently. The reward is shown later by
    /// OnExchangeSucc.
    /// </summary>
    private void OnClickExchangeButton(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        int exchangeId = UIContext.Get<int>(go);

        cfg.ExchangeCfg exchangeCfg = cfg.ExchangeCfg.Get(exchangeId);
        if (exchangeCfg.reputation > ArenaMgr.Instance.Reputation)
        {
            AlertBox.Show(NOT_ENOUGH_REPUTATION_TIP);
            return;
        }

        if (!ArenaMgr.Instance.CanExchange(exchangeId))
        {
            return;
        }

        CJJCExchange cmsg = new CJJCExchange();
        cmsg.exchangeId = exchangeId;
        OnlineMgr.Ins.Send(cmsg, typeof(SJJCExchange));
    }

    /// <summary>
    /// Shows the reward panel for the exchanged drop once ArenaEvent.exchangeSucc reports success.
    /// </summary>
    private void OnExchangeSucc(int exchangeId)
    {
        cfg.ExchangeCfg exchangeCfg = cfg.ExchangeCfg.Get(exchangeId);
        int dropId = exchangeCfg.dropId;

        GeneralRewardPanel.RewardContext rc = new GeneralRewardPanel.RewardContext();
        rc.dropId = dropId;
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, rc);
    }

    /// <summary>
    /// Only requests the data. The rows are built when updateFriendRank fires and
    /// OnUpdateFriendRank calls FillFriends.
    /// </summary>
    private void OnClickFriendRank(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        functionIndex = FunctionIndex.FriendRank;
        UpdateBtnStatus();
        HideAll();
        m_friendRank.SetActive(true);

        ArenaMgr.Instance.UpdateFriendRank();
    }

    /// <summary>
    /// Clears the old rows and sends CWorldJJCRank. OnSWorldJJCRank fills the list when the
    /// SWorldJJCRank reply arrives.
    /// </summary>
    private void OnClickWorldRank(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        functionIndex = FunctionIndex.WorldRank;
        UpdateBtnStatus();
        HideAll();
        m_worldRank.SetActive(true);

        UIScrollPanel2 scp = scp_worldRank.GetComponent<UIScrollPanel2>();
        scp.Clear();

        CWorldJJCRank cmsg = new CWorldJJCRank();
        OnlineMgr.Ins.Send(cmsg, typeof(SWorldJJCRank));
    }



    /// <summary>
    /// Timer callback that redraws the countdown from ArenaMgr.TimeLeft each second.
    /// </summary>
    private void UpdateTime(object[] args)
    {
        SetLabelText(txt_time, Utils.GetTimeString(ArenaMgr.Instance.TimeLeft));
    }

    /// <summary>
    /// Sorts the received players by rank and caches them before Reset, because Reset's fill
    /// callback reads sWorldJjcRank.
    /// </summary>
    private void OnSWorldJJCRank(SWorldJJCRank msg)
    {
        UIScrollPanel2 scp = scp_worldRank.GetComponent<UIScrollPanel2>();
        this.sWorldJjcRank = msg;
        this.sWorldJjcRank.players.Sort(new PlayerComparor());
        scp.Reset(this.sWorldJjcRank.players.Count, FillWorldRankCell, null);
    }

    /// <summary>
    /// Opens the player's info as a child view, using the role id attached in FillWorldRankCell.
    /// </summary>
    private void OnClickWorldRankFormation(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        long targetId = UIContext.Get<long>(go);

        ShowChildView<FriendInfoPanel>(-1, targetId, false);
    }



    /// <summary>
    /// Opens the friend's info as a child view, using the role id attached in FillFriendRankCell.
    /// </summary>
    private void OnClickReviewFriendDetail(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        long targetRoleId = UIContext.Get<long>(go);

        ShowChildView<FriendInfoPanel>(-1, targetRoleId, false);
    }



    /// <summary>
    /// Switches to the battle tab and requests a fresh opponent list. The rows are filled in
    /// OnSGetJJOpponent.
    /// </summary>
    private void OnClickBattle(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        functionIndex = FunctionIndex.Battle;
        HideAll();
        m_battle.SetActive(true);

        ArenaMgr.Instance.GetOpponent();

        UpdateBtnStatus();
    }

    /// <summary>
    /// Orders players ascending by rank. It is used for both the opponent list and the world
    /// ranking.
    /// </summary>
    class PlayerComparor : IComparer<arena.msg.Player>
    {
        public int Compare(arena.msg.Player x, arena.msg.Player y)
        {
            return x.rank - y.rank;
        }
    }

    /// <summary>
    /// Builds the opponent list from the reply. The player is added from local data when the reply
    /// lacks them, so the self row always exists. The list is sorted by rank and cached before
    /// Reset, then the panel scrolls to the player's row.
    /// </summary>
    private void OnSGetJJOpponent(SGetJJOpponent msg)
    {
        HideAll();
        m_battle.SetActive(true);

        UIScrollPanel2 scp = scp_battle.GetComponent<UIScrollPanel2>();
        scp.Clear();

        bool found = false;
        foreach (arena.msg.Player p in msg.players)
        {
            if (p.roleId == RoleMgr.Instance.RoleId)
            {
                found = true;
            }
        }

        if (!found)
        {
            // 出现自己在对手名单中不出现的情况
            // 现加份copy数据
            arena.msg.Player player = new arena.msg.Player();
            player.name = RoleMgr.Instance.RoleName;
            player.level = RoleMgr.Instance.Level;
            player.rank = ArenaMgr.Instance.Rank;
            player.roleId = RoleMgr.Instance.RoleId;
            player.zhanli = RoleMgr.Instance.GetZhanli();
            foreach (formation.msg.Troop troop in FormationMgr.Instance.GetFormation().troops)
            {
                formation.msg.Troop temp = new formation.msg.Troop();
                temp.heroTypeId = troop.heroTypeId;
                temp.isMain = troop.isMain;
                player.troops.Add(temp);
            }
            msg.players.Add(player);
        }
        msg.players.Sort(new PlayerComparor());
        this.sGetJjOpponent = msg;

        // Counts rows before the player's entry in the sorted list. For example, opponents ranked
        // 5, 8 and 12 with the player at 10 sort to 5, 8, 10, 12, so selfIndex is 2.
        int selfIndex = 0;
        scp.Reset(msg.players.Count, FillOpponentCell, null);

        foreach (arena.msg.Player p in msg.players)
        {
            if (p.roleId == RoleMgr.Instance.RoleId)
            {
                break;
            }
            selfIndex++;
        }
        scp.MoveTo(selfIndex);
    }

    /// <summary>
    /// Real players open OpponentPanel as a child view. NPC opponents are challenged directly: if
    /// stamina is below Consts.TIAN_TI_NAILI, the buy-stamina flow runs instead; otherwise
    /// CChallenge is sent with the NPC's rank and the battle context is marked as JJC.
    /// </summary>
    private void OnClickStartBattle(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        arena.msg.Player player = UIContext.Get<arena.msg.Player>(go);

        if (player.roleId > 0)
        {
            OpponentPanel.ShowArg arg = new OpponentPanel.ShowArg();
            arg.player = player;
            arg.battleType = OpponentPanel.ShowArg.BattleType.JJC;
            ShowChildView<OpponentPanel>(-1, arg, false);
        } 
        else 
        {
            if (RoleMgr.Instance.Naili < Consts.TIAN_TI_NAILI)
            {
                Utils.BuyNaili();
                return;
            }

            CChallenge cmsg = new CChallenge();
            cmsg.rank = player.rank;
            OnlineMgr.Ins.Send(cmsg, typeof(SBattleStart));
            BattleMgr.Instance.Context.Type = BattleContext.BattleType.JJC;
        }
    }

    /// <summary>
    /// Opens the formation editor as a child view. When the panel is shown again with a childView,
    /// onShow keeps the current tab.
    /// </summary>
    private void OnClickFormation(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        ShowChildView<FormationPanel>(-1, true, false);
    }

    /// <summary>
    /// Formats an age in seconds with the largest fitting unit, truncating. Under an hour it shows
    /// minutes, with a minimum of 1: 30 gives 1 and 125 gives 2. From one hour up to one day it
    /// shows hours: 7200 gives 2. At one day or more it shows days: 90000 gives 1.
    /// </summary>
    private string GetTime(int time)
    {
        if (time < SECONDS_OF_HOUR)
        {
            int min = time / SECONDS_OF_MINUTE;
            if (min <= 0)
            {
                min = 1;
            }
            return min + Consts.MINUTE;
        }
        else if (time >= SECONDS_OF_DAY)
        {
            return time / SECONDS_OF_DAY + Consts.DAY;
        }
        return time / SECONDS_OF_HOUR + Consts.HOUR;
    }



    
}
