/*
 * Shows one player's profile (level, name, power, VIP icon, last-login text and formation hero
 * cards) along with friend action buttons. onShow takes a role id. For the local player the
 * profile is built at once from RoleMgr, FormationMgr and HeroMgr. For any other role a
 * CReviewFriendFormation request is sent, and OnSReviewFriendFormation fills friendInfoParam when
 * the reply arrives. UpdateAll then either hides every widget or runs ShowAll, which calls
 * SetButton and SetHero to lay out buttons and cards from friendInfoParam. Server handlers are
 * attached in onShow and detached in onHide, so those two must stay paired; a role id of zero or
 * below is treated as an NPC throughout.
 */
using System.Collections.Generic;

using UnityEngine;

using cfg;
using formation.msg;
using arena.msg;
using friend.msg;
using battlelogic;
/// <summary>
/// 好友信息视图
/// </summary>
public class FriendInfoPanel : View
{
    /// <summary>
    /// Text id passed to Utils.GetString for the confirm box shown before a friend is removed.
    /// </summary>
    private const int REMOVE_FRIEND_TIP_ID = 209;

    /// <summary>
    /// Alert text id shown when the viewed role is already a friend.
    /// </summary>
    private const int ALREADY_FRIEND_TIP_ID = 212;

    /// <summary>
    /// Alert text id shown when the viewed role is the local player.
    /// </summary>
    private const int CAN_NOT_ADD_SELF_TIP_ID = 211;

    /// <summary>
    /// Format text id for the last-login label; GetTime supplies its argument.
    /// </summary>
    private const int TXT_LAST_LOGIN = 216;

    /// <summary>
    /// Profile currently displayed; it is null while a server reply is pending, and UpdateAll,
    /// SetButton and SetHero then hide their widgets.
    /// </summary>
    private FriendInfoParam friendInfoParam;

    /// <summary>
    /// Kept across shows, so when onShow gets no param the previously viewed role is shown again.
    /// </summary>
    private long roleId;

    private GameObject btn_battle;

    private GameObject btn_sendMessage;

    private GameObject btn_delete;

    private GameObject btn_request;

    private GameObject m_hint;

    private GameObject btn_back;

    /// <summary>
    /// Hero card slots taken from the UIGameObjectList on m_Cards; SetHero fills them in troop
    /// order and hides the rest.
    /// </summary>
    private GameObject[] m_Cards;
    
    private GameObject m_CardsObj;

    private GFriendHero grp_card1;

    private GFriendHero grp_card2;

    private GFriendHero grp_card3;

    private GFriendHero grp_card4;

    private GameObject txt_level;

    private GameObject m_headFrame;

    private GameObject m_head;

    private GameObject m_npc;

    private GameObject m_online;

    private GameObject txt_online;

    private GameObject m_vipPic;

    private GameObject txt_name;

    private GameObject txt_zhanli;

    /// <summary>
    /// Bounds used by GetTime: one day, one hour and one minute in seconds.
    /// </summary>
    private readonly int SECONDS_OF_DAY = 86400;

    private readonly int SECONDS_OF_HOUR = 3600;

    private readonly int SECONDS_OF_MINUTE = 60;

    public FriendInfoPanel()
    {
    }

    /// <summary>
    /// Wires each button to its handler once, using the objects found in Awake.
    /// </summary>
    protected override void onInit()
    {
        layer = View.LAYER_UP_DIALOG;

        UIEventListener.Get(btn_back).onClick = this.OnClickBack;
        UIEventListener.Get(btn_battle).onClick = this.OnClickBattle;
        UIEventListener.Get(btn_delete).onClick = this.OnClickDelete;
        UIEventListener.Get(btn_request).onClick = this.OnClickRequest;
        UIEventListener.Get(btn_sendMessage).onClick = this.OnClickSendMessage;
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();

        // Handlers are added before any request is sent below, so the reply cannot arrive
        // unobserved.
        SRemoveFriend.handler += OnSRemoveFriend;
		SReviewFriendFormation.handler += OnSReviewFriendFormation;
		SReviewOpponentHero.handler += OnSReviewOpponentHero;

        // Clearing the old profile and hiding everything keeps the previous player's data off
        // screen while the new one loads.
        friendInfoParam = null;

		HideAll();

        // A missing param leaves roleId at the last viewed role.
        if (param != null)
        {
            roleId = (long)param;
        }

        // The local player's profile needs no server round trip; it is copied from local managers.
        if (roleId == RoleMgr.Instance.RoleId)
        {
            friendInfoParam = new FriendInfoParam();

            friendInfoParam.level = RoleMgr.Instance.Level;

            friendInfoParam.name = RoleMgr.Instance.RoleName;

            friendInfoParam.zhanli = RoleMgr.Instance.GetZhanli();

            friendInfoParam.roleId = RoleMgr.Instance.RoleId;

            friendInfoParam.vipLevel = RoleMgr.Instance.VipLevel;

            friendInfoParam.secondsFromLastLogin = (int)Time.realtimeSinceStartup;

            // Each formation troop becomes a friend.msg.Troop, with evolve level and level taken
            // from the matching HeroMgr hero, so SetHero treats local and remote troops alike.
            foreach (formation.msg.Troop troop in FormationMgr.Instance.GetFormation().troops)
            {
                friend.msg.Troop troop2 = new friend.msg.Troop();
                troop2.heroTypeId = troop.heroTypeId;
                troop2.heroId = troop.heroId;
                troop2.isMain = troop.isMain;

                var hero = HeroMgr.Instance.GetHero(troop.heroId);
                troop2.evolveLevel = hero.EvolveLevel;
                troop2.level = hero.Level;
                friendInfoParam.troops.Add(troop2);
            }
            
            UpdateAll();
        }
        else
        {
            // Other roles are fetched from the server; the SReviewFriendFormation reply is handled
            // in OnSReviewFriendFormation.
            CReviewFriendFormation req = new CReviewFriendFormation();
            req.roleId = roleId;

            OnlineMgr.Ins.Send(req, typeof(SReviewFriendFormation));
        }
    }

    /// <summary>
    /// Single redraw entry point: a null profile hides everything, otherwise ShowAll lays it out.
    /// </summary>
    private void UpdateAll()
    {
        if (friendInfoParam == null)
        {
            HideAll();

            return;
        }

        ShowAll();
    }

    /// <summary>
    /// Turns on the shared widgets first, then SetButton narrows which buttons and hint stay
    /// visible, since it can switch off ones enabled here.
    /// </summary>
    private void ShowAll()
    {
        txt_online.SetActive(true);
        txt_name.SetActive(true);
        txt_zhanli.SetActive(true);
        txt_level.SetActive(true);
        m_head.SetActive(true);
        btn_battle.SetActive(true);
        btn_delete.SetActive(true);
        btn_request.SetActive(true);
        btn_sendMessage.SetActive(true);
        m_hint.SetActive(true);

        SetButton();
        SetHero();

        View.SetLabelText(txt_level, friendInfoParam.level.ToString());
        View.SetLabelText(txt_name, friendInfoParam.name);

        // Real players get a last-login line; roles with id zero or below get the NPC marker and
        // an empty line.
        if(friendInfoParam.roleId > 0)
        {
            View.SetLabelText(txt_online, Utils.GetString(TXT_LAST_LOGIN, GetTime(friendInfoParam.secondsFromLastLogin)));
            m_npc.SetActive(false);
        }
        else
        {
            View.SetLabelText(txt_online, string.Empty);
            m_npc.SetActive(true);
        }
    }

    /// <summary>
    /// Hides cards, labels, head, NPC marker, buttons and hint; m_headFrame, m_vipPic and m_online
    /// are left as they are.
    /// </summary>
    private void HideAll()
    {
        for (int i = 0; i < m_Cards.Length; i++)
        {
            m_Cards[i].SetActive(false);
        }

        txt_online.SetActive(false);
        txt_name.SetActive(false);
        txt_zhanli.SetActive(false);
        txt_level.SetActive(false);
        m_head.SetActive(false);
        m_npc.SetActive(false);
        btn_battle.SetActive(false);
        btn_delete.SetActive(false);
        btn_request.SetActive(false);
        btn_sendMessage.SetActive(false);
        m_hint.SetActive(false);
    }

    /// <summary>
    /// Mirrors the subscriptions in onShow; without it a hidden panel would keep reacting to
    /// replies and a later show would subscribe twice.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        SRemoveFriend.handler -= OnSRemoveFriend;
		SReviewFriendFormation.handler -= OnSReviewFriendFormation;
		SReviewOpponentHero.handler -= OnSReviewOpponentHero;
    }

    private void OnClickBack(GameObject go)
    {
        PlayClick();

        Hide();
    }

    private void OnSReviewFriendFormation(SReviewFriendFormation msg)
    {
        // For a current friend, the cached entry is refreshed with power, level, last-login time
        // and the hero type of the first troop flagged isMain.
        if (FriendMgr.Instance.IsFriend(msg.roleId))
        {
            foreach (var troopMsg in msg.troops)
            {
                if (troopMsg.isMain)
                {
                    FriendMgr.Instance.UpdateFriendInfo(msg.roleId, msg.zhanli, msg.level, troopMsg.heroTypeId, msg.secondsFromLastLogin);
                    break;
                }
            }
        }

        friendInfoParam = new FriendInfoParam();

        friendInfoParam.level = msg.level;
		
        friendInfoParam.name = msg.name;
		
        friendInfoParam.roleId = msg.roleId;
		
        friendInfoParam.vipLevel = msg.vipLevel;
		
        friendInfoParam.zhanli = msg.zhanli;
		
        friendInfoParam.secondsFromLastLogin = msg.secondsFromLastLogin;
		
        // The reply's troops are already friend.msg.Troop, so they are added directly without
        // conversion.
        foreach (var troopMsg in msg.troops)
        {
            friendInfoParam.troops.Add(troopMsg);
        }
		
        UpdateAll();
    }

    /// <summary>
    /// Battle, delete and message need an existing friendship; request needs a non-friend who is
    /// neither the local player nor an NPC. Example: a stranger with roleId 500 gets only the
    /// request button.
    /// </summary>
    private void SetButton()
    {
        if (friendInfoParam == null)
        {
            btn_battle.SetActive(false);

            btn_delete.SetActive(false);

            btn_request.SetActive(false);

            btn_sendMessage.SetActive(false);

            return;
        }

        bool isFriend = FriendMgr.Instance.IsFriend(friendInfoParam.roleId);

        btn_battle.SetActive(isFriend);

        btn_delete.SetActive(isFriend);

        btn_sendMessage.SetActive(isFriend);
        
        if(friendInfoParam.roleId == RoleMgr.Instance.RoleId || friendInfoParam.roleId <= 0)
        {
            btn_request.SetActive(false);
        }
        else
        {
            btn_request.SetActive(!isFriend);
        }

        // The new-message hint appears only for friends with unread messages.
        if (isFriend && FriendMgr.Instance.HasNewMessasge(friendInfoParam.roleId))
        {
            m_hint.SetActive(true);
        }
        else
        {
            m_hint.SetActive(false);
        }
    }

    /// <summary>
    /// Each troop takes the next card slot in order, and slots past the last troop are hidden, so
    /// three troops on four slots hide the fourth. Player heroes read HeroCfg, NPC troops read
    /// NpcCfg, and both feed the same model, frame and troop-type visuals.
    /// </summary>
    private void SetHero()
    {
        if (friendInfoParam == null)
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].SetActive(false);
            }

            return;
        }

        VipCfg vipCfg = VipCfg.Get(friendInfoParam.vipLevel);

        View.SetUISpriteName(m_vipPic, vipCfg.iconAtlas, vipCfg.iconSprite);

        int i2 = 0;
        foreach (friend.msg.Troop item in friendInfoParam.troops)
        {
            m_Cards[i2].SetActive(true);

            GFriendHero gFriendHero = m_Cards[i2].GetComponent<GFriendHero>();

            int heroTypeId = item.heroTypeId;

            // The hero id is stored on the card so OnClickHeroCard can read it back.
            UIContext.Attach(m_Cards[i2], item.heroId);

            UIEventListener.Get(m_Cards[i2]).onClick = this.OnClickHeroCard;

            int quality = 0;

            HeroModelCfg heroModelCfg = null;

            int bingZhong = 0;

            if (friendInfoParam.roleId > 0)
            {
                HeroCfg heroCfg = HeroCfg.Get(heroTypeId);

                heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

                quality = heroCfg.quality;

                bingZhong = heroCfg.bingZhongCfgId;

                View.SetLabelText(gFriendHero.txt_name, HeroInfo.GetName(heroCfg.id, item.evolveLevel));
            }
            else
            {
                NpcCfg npcCfg = NpcCfg.Get(item.heroTypeId);

                heroModelCfg = HeroModelCfg.Get(npcCfg.modelId);

                quality = npcCfg.quality;

                bingZhong = npcCfg.bingZhongCfgId;

                View.SetLabelText(gFriendHero.txt_name, npcCfg.name);
            }

            View.SetImagePath(gFriendHero.m_Card, heroModelCfg.card);

            View.SetImagePath(gFriendHero.m_Card_base, heroModelCfg.background);

            View.SetUISpriteName(gFriendHero.m_frame, HeroMgr.GetHeadFrameName(quality));

            View.SetLabelText(gFriendHero.txt_level, item.level.ToString());

            View.SetUISpriteName(gFriendHero.m_frame, HeroMgr.GetCardFrameName(quality));

            BingZhongCfg bingZhongCfg = BingZhongCfg.Get(bingZhong);

            View.SetUISpriteName(gFriendHero.m_Bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);

            // The main troop's hero also sets the profile head and its frame.
            if (item.isMain)
            {
                View.SetUISpriteName(m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);

                View.SetUISpriteName(m_headFrame, HeroMgr.GetHeadFrameName(quality));
            }

            for (int i = 0; i < gFriendHero.m_stars.Length; i++)
            {
                gFriendHero.m_stars[i].SetActive(i <= quality);
            }

            i2++;
        }

        View.SetLabelText(txt_zhanli, friendInfoParam.zhanli.ToString());

        for (; i2 < m_Cards.Length; i2++)
        {
            m_Cards[i2].SetActive(false);
        }
    }

    /// <summary>
    /// NPC cards do nothing. The local player's hero opens HeroInfoPanel directly; another player's
    /// hero is requested with CReviewOpponentHero and opened in OnSReviewOpponentHero.
    /// </summary>
    private void OnClickHeroCard(GameObject go)
    {
        long itemId = UIContext.Get<long>(go);

        if (friendInfoParam.roleId <= 0)
        {
            return;
        }

        if (friendInfoParam.roleId == RoleMgr.Instance.RoleId)
        {
            // Equipment entries are rebuilt on the shared HeroInfo on every tap; HeroEquips is
            // cleared first.
            HeroInfo hero = HeroMgr.Instance.GetHero(itemId);

            hero.HeroEquips.Clear();

            // A null set means the hero has no equipment, leaving HeroEquips empty.
            HashSet<int> heroEquipIds = EquipmentMgr.Instance.GetHeroEquipIds(itemId);

            if (heroEquipIds != null)
            {
                foreach (int item in heroEquipIds)
                {
                    Equip equip = EquipmentMgr.Instance.GetEquip(item);

                    HeroInfo.HeroEquip heroEquip = new HeroInfo.HeroEquip();

                    heroEquip.level = equip.level;

                    heroEquip.typeId = equip.typeId;

                    hero.HeroEquips.Add(heroEquip);
                }
            }

            ShowChildView<HeroInfoPanel>(-1, hero, false);
        }
        else
        {
            CReviewOpponentHero req = new CReviewOpponentHero();
            req.heroId = itemId;
            req.opponentId = friendInfoParam.roleId;
            OnlineMgr.Ins.Send(req, typeof(SReviewOpponentHero));
        }
    }

    /// <summary>
    /// Opens the chat child view with the current profile; ignored for the local player or before
    /// the profile has loaded.
    /// </summary>
    private void OnClickSendMessage(GameObject go)
    {
        PlayClick();

        if (friendInfoParam == null || friendInfoParam.roleId == RoleMgr.Instance.RoleId)
        {
            return;
        }
        ShowChildView<FriendChatPanel>(-1, friendInfoParam, false);
    }

    /// <summary>
    /// Starts a friend battle; the request names battle.msg.SBattleStart as its reply type, which
    /// this panel does not subscribe to.
    /// </summary>
    private void OnClickBattle(GameObject go)
    {
        PlayClick();

        if (friendInfoParam == null || friendInfoParam.roleId == RoleMgr.Instance.RoleId)
        {
            return;
        }

        CStartFriendBattle cStartFriendBattle = new CStartFriendBattle();

        cStartFriendBattle.roleId = friendInfoParam.roleId;

        OnlineMgr.Ins.Send(cStartFriendBattle, typeof(battle.msg.SBattleStart));
    }

    /// <summary>
    /// Checks run in order: no profile, self, already a friend. Only a non-friend other role gets a
    /// CFriendRequest, sent with no reply type.
    /// </summary>
    private void OnClickRequest(GameObject go)
    {
        PlayClick();

        if(friendInfoParam == null)
        {
            return;
        }

        if (friendInfoParam.roleId == RoleMgr.Instance.RoleId)
        {
            AlertBox.Show(CAN_NOT_ADD_SELF_TIP_ID);
            return;
        }

        if (FriendMgr.Instance.IsFriend(friendInfoParam.roleId))
        {
            AlertBox.Show(ALREADY_FRIEND_TIP_ID);
            return;
        }
        
        CFriendRequest req = new CFriendRequest();
        req.roleId = friendInfoParam.roleId;
        req.sendNotification = true;
        OnlineMgr.Ins.Send(req, null);
    }

    /// <summary>
    /// Removal goes through a confirmation box whose confirm action is RemoveFriend.
    /// </summary>
    private void OnClickDelete(GameObject go)
    {
        PlayClick();

        if (friendInfoParam != null && friendInfoParam.roleId != RoleMgr.Instance.RoleId)
        {
            MessageBox.Show(Utils.GetString(REMOVE_FRIEND_TIP_ID), RemoveFriend, null, null);
        }
    }

    /// <summary>
    /// Runs from the confirm box and reads friendInfoParam at that moment; the SRemoveFriend reply
    /// is handled by OnSRemoveFriend.
    /// </summary>
    private void RemoveFriend()
    {
        CRemoveFriend cRemoveFriend = new CRemoveFriend();

        cRemoveFriend.roleId = friendInfoParam.roleId;

        OnlineMgr.Ins.Send(cRemoveFriend, typeof(SRemoveFriend));
    }

    /// <summary>
    /// Closes the panel only when the removed role is the one on screen.
    /// </summary>
    private void OnSRemoveFriend(SRemoveFriend msg)
    {
        if (friendInfoParam != null && msg.roleId == friendInfoParam.roleId)
        {
            Hide();
        }
    }

    /// <summary>
    /// Replies for a role other than the one displayed are ignored, so a late answer meant for an
    /// earlier profile opens no card.
    /// </summary>
    private void OnSReviewOpponentHero(SReviewOpponentHero msg)
    {
        if (msg.opponentId == friendInfoParam.roleId)
        {
            HeroInfo hero = new HeroInfo(msg);

            ShowModalChildView<HeroInfoPanel>(-1, hero);
        }
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    /// <summary>
    /// Turns seconds into a rounded-down count in one unit: 30 gives 0 minutes, raised to 1; 7200
    /// gives 2 hours; 90000 gives 1 day. The minute branch never reports zero.
    /// </summary>
    private string GetTime(int time)
    { 
        if (time < SECONDS_OF_HOUR)
        { 
            int minute = time / SECONDS_OF_MINUTE;

            if (minute == 0)
            {
                minute = 1;
            }

            return minute + Consts.MINUTE;
        }
        else if (time >= SECONDS_OF_DAY)
        { 
            return (time / SECONDS_OF_DAY) + Consts.DAY;
        }
        else
        { 
            return (time / SECONDS_OF_HOUR) + Consts.HOUR;
        }
    }

    /// <summary>
    /// Looks up every widget by child path under this transform, so a renamed or moved child makes
    /// Find return null and the .gameObject access fail; the view then registers itself with
    /// ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

		btn_battle = transform.Find( "anniu/btn_battle" ).gameObject;

		btn_sendMessage = transform.Find( "anniu/btn_sendMessage" ).gameObject;

		btn_delete = transform.Find( "anniu/btn_delete" ).gameObject;

		btn_request = transform.Find( "anniu/btn_request" ).gameObject;

		m_hint = transform.Find( "anniu/m_hint" ).gameObject;

		btn_back = transform.Find( "btn_back" ).gameObject;

		// Slot order comes from the list component's objects, not from the grp_card children found
		// below.
		m_Cards = transform.Find( "m_Cards" ).gameObject.GetComponent<UIGameObjectList>().objects;

		m_CardsObj = transform.Find( "m_Cards" ).gameObject;

		grp_card1 = View.AddComponentIfNotExist<GFriendHero>(  transform.Find( "m_Cards/grp_card1" ).gameObject );

		grp_card2 = View.AddComponentIfNotExist<GFriendHero>(  transform.Find( "m_Cards/grp_card2" ).gameObject );

		grp_card3 = View.AddComponentIfNotExist<GFriendHero>(  transform.Find( "m_Cards/grp_card3" ).gameObject );

		grp_card4 = View.AddComponentIfNotExist<GFriendHero>(  transform.Find( "m_Cards/grp_card4" ).gameObject );

		txt_level = transform.Find( "baseinfo/level/txt_level" ).gameObject;

		m_headFrame = transform.Find( "baseinfo/m_headFrame" ).gameObject;

		m_head = transform.Find( "baseinfo/m_head" ).gameObject;

		m_npc = transform.Find( "baseinfo/m_npc" ).gameObject;

		m_online = transform.Find( "baseinfo/m_online" ).gameObject;

		txt_online = transform.Find( "baseinfo/m_online/txt_online" ).gameObject;

		m_vipPic = transform.Find( "baseinfo/m_vipPic" ).gameObject;

		txt_name = transform.Find( "baseinfo/txt_name" ).gameObject;

		txt_zhanli = transform.Find( "baseinfo/zhanli/txt_zhanli" ).gameObject;

		ViewManager.GetInstance().addView(this);
    }
}
