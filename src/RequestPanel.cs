/*
 * Lists incoming friend requests and lets the player search for another player by name. Each show
 * subscribes to the search result, request removal and friend messages, and each hide
 * unsubscribes, so the handlers are active only while the panel is visible. Rows come from
 * FriendMgr's request list, and the scroll panel draws them on demand through FillRequestCell. The
 * accept and reject buttons carry the requester's role id and only send messages. The list is
 * rebuilt when a removal message arrives from the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class RequestPanel : View
{
    /// <summary>
    /// Ids passed to AlertBox and Utils.GetString for the tip texts and the last-login text.
    /// </summary>
    private const int SEARCH_FRIEND_FAIL_TIP_ID = 206;
    private const int INPUT_IS_EMPTY_TIP_ID = 210;
    private const int ALREADY_FRIEND_TIP_ID = 212;
    private const int TXT_LAST_LOGIN = 216;

    private UIScrollPanel2 uiScrollPanel;
    private UIInput input;
    private List<friend.msg.Friend> requests;
    private readonly Dictionary<long, GameObject> mDicCell = new Dictionary<long, GameObject>();
    private readonly int SECONDS_OF_DAY = 86400;
    private readonly int SECONDS_OF_HOUR = 3600;
    private readonly int SECONDS_OF_MINUTE = 60;

    private GameObject txt_friendNum;
    private GameObject m_bg_friends;
    private GameObject btn_search;
    private GameObject m_input;
    private GameObject txt_name;
    private GameObject btn_back;
    private GameObject scp_request;
    private GRequest m_cell;

    protected override void onInit()
    {
        uiScrollPanel = scp_request.GetComponent<UIScrollPanel2>();
        uiScrollPanel.Clear();

        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_search).onClick = OnClickSearch;

        input = m_input.GetComponent<UIInput>();
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();
        friend.msg.SSearchFriendSucc.handler += OnSearchFriendSucc;
        friend.msg.SSearchFriendFail.handler += OnSearchFriendFail;
        friend.msg.SRemoveFriendRequest.handler += OnSRemoveFriendRequest;
        friend.msg.SFriend.handler += OnSFriend;

        SetFriendNum();
        FillRequest();

        input.value = string.Empty;
    }
    
    protected override void onHide(System.Type childView = null)
    {
        friend.msg.SSearchFriendSucc.handler -= OnSearchFriendSucc;
        friend.msg.SSearchFriendFail.handler -= OnSearchFriendFail;
        friend.msg.SRemoveFriendRequest.handler -= OnSRemoveFriendRequest;
        friend.msg.SFriend.handler -= OnSFriend;
        StopAllCoroutines();
    }
    
    

    private void OnClickBack(GameObject go)
    {
        PlayClick();
        Hide();
    }

    private void OnSFriend(friend.msg.SFriend msg)
    {
        SetFriendNum();
    }

    private void SetFriendNum()
    {
        int friendCount = Singleton<FriendMgr>.Instance.GetFriends().Count;
        SetLabelText(txt_friendNum, friendCount + "/" + Singleton<FriendMgr>.Instance.GetFriendLimit());
    }

    /// <summary>
    /// Fill callback for the scroll panel. index selects the row in requests, and a negative index
    /// leaves the cell untouched. The head sprite comes from the hero config's model entry and the
    /// frame from the hero's quality.
    /// </summary>
    private void FillRequestCell(GameObject go, int index)
    {
        if (index < 0)
        {
            return;
        }

        var friend = requests[index];
        

        GRequest requestGo = go.GetComponent<GRequest>();

        int level = friend.level;
        string name = friend.name;

        SetLabelText(requestGo.m_level, level.ToString());
        SetLabelText(requestGo.m_name, name);

        int mainHeroTypeId = friend.mainHeroTypeId;

        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mainHeroTypeId);
        cfg.HeroModelCfg cfgHero = cfg.HeroModelCfg.Get(heroCfg.modelId);

        SetUISpriteName(requestGo.m_head, cfgHero.headAtlas, cfgHero.headSprite);
        SetUISpriteName(requestGo.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality));

        // The friend object and role id are stored on the widgets, so the click handlers read them
        // back with UIContext.Get instead of looking up rows.
        UIContext.Attach(requestGo.m_friend, friend);
        SetLabelText(requestGo.txt_time, Utils.GetString(TXT_LAST_LOGIN, GetTime(friend.secondsFromLastLogin)));
        SetLabelText(requestGo.txt_zhanli, friend.zhanli.ToString());
        
        UIContext.Attach(requestGo.btn_accept, friend.roleId);
        UIContext.Attach(requestGo.btn_reject, friend.roleId);
        UIEventListener.Get(requestGo.btn_accept).onClick = OnClickAccept;
        UIEventListener.Get(requestGo.btn_reject).onClick = OnClickReject;
    }



    /// <summary>
    /// Rebuilds the list. The scroll panel is reset only when there is at least one request, and
    /// the empty-list background shows whenever requests is null or empty.
    /// </summary>
    private void FillRequest()
    {
        uiScrollPanel.Clear();
        mDicCell.Clear();

        requests = Singleton<FriendMgr>.Instance.GetRequests();
        if (requests !=null && requests.Count > 0)
        {
            uiScrollPanel.Reset(requests.Count, FillRequestCell);
        }

        if (requests != null)
        {
            m_bg_friends.SetActive(requests.Count == 0 ? true : false);
        }
        else
        {
            m_bg_friends.SetActive(true);
        }
    }
    
    private void OnClickSearch(GameObject go)
    {
        PlayClick();

        string name = input.value;

        // Blank input, including whitespace only such as "   ", shows the empty-input tip and
        // keeps the text. Otherwise the field is cleared before the already-friend check, so it is
        // emptied even when that check stops the search.
        if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
        {
            AlertBox.Show(INPUT_IS_EMPTY_TIP_ID);
            return;
        }

        SetLabelText(txt_name, string.Empty);
        input.value = string.Empty;

        if (Singleton<FriendMgr>.Instance.IsFriend(name))
        {
            AlertBox.Show(ALREADY_FRIEND_TIP_ID);
            return;
        }

        friend.msg.CSearchFriend msg = new friend.msg.CSearchFriend();
        msg.name = name;
        OnlineMgr.Ins.Send(msg);
    }

    private void OnSearchFriendFail(friend.msg.SSearchFriendFail msg)
    {
        AlertBox.Show(SEARCH_FRIEND_FAIL_TIP_ID);
    }

    /// <summary>
    /// A match opens FriendInfoPanel as a child view for the found role id.
    /// </summary>
    private void OnSearchFriendSucc(friend.msg.SSearchFriendSucc msg)
    {
        ShowChildView<FriendInfoPanel>(-1, msg.friend.roleId);
    }

    /// <summary>
    /// Neither this handler nor the accept handler changes the list. The list is rebuilt only when
    /// SRemoveFriendRequest arrives.
    /// </summary>
    private void OnClickReject(GameObject go)
    {
        PlayClick();

        long roleId = UIContext.Get<long>(go);
        friend.msg.CRemoveFriendRequest msg = new friend.msg.CRemoveFriendRequest();
        msg.roleId = roleId;
        OnlineMgr.Ins.Send(msg);
    }

    private void OnClickAccept(GameObject go)
    {
        PlayClick();

        long roleId = UIContext.Get<long>(go);
        friend.msg.CConfirmFriendRequest msg = new friend.msg.CConfirmFriendRequest();
        msg.roleId = roleId;
        OnlineMgr.Ins.Send(msg);
    }

    private void OnSRemoveFriendRequest(friend.msg.SRemoveFriendRequest msg)
    {
        requests = Singleton<FriendMgr>.Instance.GetRequests();

        uiScrollPanel.Reset(requests.Count, FillRequestCell);
    }

    /// <summary>
    /// Formats seconds since last login in the largest fitting unit, rounding down. 30 becomes 1
    /// minute because 0 is raised to 1, 150 becomes 2 minutes, 7200 becomes 2 hours and 90000
    /// becomes 1 day.
    /// </summary>
    private string GetTime(int time)
    {
        if (time < SECONDS_OF_HOUR)
        {
            int minute = time / SECONDS_OF_MINUTE;
            if (minute == 0)
                minute = 1;

            return minute + cfg.Consts.MINUTE;
        }

        if (time >= SECONDS_OF_DAY)
        {
            // 显示为N天前
            return (time / SECONDS_OF_DAY) + cfg.Consts.DAY;
        }

        return (time / SECONDS_OF_HOUR) + cfg.Consts.HOUR;
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }
    protected override void Awake()
    {
        base.Awake();

        txt_friendNum = transform.Find("amount/txt_friendNum").gameObject;
        m_bg_friends = transform.Find("m_bg_friends").gameObject;
        btn_search = transform.Find("btn_search").gameObject;
        m_input = transform.Find("m_input").gameObject;
        txt_name = transform.Find("m_input/txt_name").gameObject;
        btn_back = transform.Find("pre/btn_back").gameObject;
        scp_request = transform.Find("request_list/scp_request").gameObject;
        // The row template gets a GRequest component if it lacks one, because FillRequestCell
        // reads its widgets through GetComponent<GRequest> on the cell it is given.
        m_cell = View.AddComponentIfNotExist<GRequest>(transform.Find("request_list/scp_request/panel/m_cell").gameObject);

        ViewManager.GetInstance().addView((View)this);
    }

}
