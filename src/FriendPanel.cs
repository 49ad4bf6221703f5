/*
 * Lists the local player's friends in a scroll panel sorted with FriendMgr.FriendComparer, along
 * with a count label and a friend-request hint. Tapping a row's detail button remembers that
 * friend's role id and opens FriendInfoPanel as a child view. When this panel is shown again with
 * a child view type and that id still set, it rebuilds the list and scrolls to that friend instead
 * of starting from the top. FillFriend and UpdateFriendInfo both assign friends before calling
 * Reset, because FillFriendCell indexes into it.
 */
using System.Collections.Generic;

using UnityEngine;

using cfg;
using friend.msg;

/// <summary>
/// 好友视图
/// </summary>
public class FriendPanel : View
{
    private const int TXT_LAST_LOGIN = 216;

    private UIScrollPanel2 scrollPanel;

    /// <summary>
    /// Role id of the friend last opened from the list; zero means there is no scroll target.
    /// </summary>
    private long reviewFriendRoleId;

    private List<Friend> friends;

	private GameObject m_bg_friends;

	private GameObject btn_back;

	private GameObject btn_addFriend;

	private GameObject scp_friend;

	private GMyFriend m_cell;

	private GameObject m_hint;

	private GameObject txt_friendNum;

    public FriendPanel()
	{

	}

    protected override void onInit()
    {
        scrollPanel = scp_friend.GetComponent<UIScrollPanel2>();
        scrollPanel.Clear();
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_addFriend).onClick = OnClickAdd;
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();

        SetFriendNum();

        SetHint();

        // Returning from a child view with a remembered friend keeps that position; any other show
        // rebuilds from the top and forgets the target.
        if (childView == null || reviewFriendRoleId == 0)
        {
            reviewFriendRoleId = 0;

            FillFriend();
        }
        else
        {
            UpdateFriendInfo();
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        
    }

    /// <summary>
    /// Leaves the friend screens entirely by hiding all views and showing MainPanel.
    /// </summary>
    private void OnClickBack(GameObject go)
    {
        PlayClick();

        ViewManager.Ins.HideAll();

        ViewManager.Ins.ShowView<MainPanel>(-1, null);
    }

    private void UpdateFriendInfo()
    {
        //如果存在点击的好友id则把好友滑动到这个好友的位置
        if (reviewFriendRoleId > 0)
        {
            //获取好友列表中的索引值
            int index = 0;

            // The same sorted copy as FillFriend, so the order matches the list shown.
            friends = GetSortedFriends();

            scrollPanel.Reset(friends.Count, FillFriendCell);

            // If the friend is no longer in the list, index ends at friends.Count.
            foreach (friend.msg.Friend item in friends)
            {
                if (item.roleId == reviewFriendRoleId)
                {
                    break;
                }

                index++;
            }

            scrollPanel.MoveTo(index);
        }
    }

    private void OnClickAdd(GameObject go)
    {
        PlayClick();

        // Clearing the target means that coming back from RequestPanel rebuilds the list from the
        // top.
        reviewFriendRoleId = 0;

        friend.msg.Friend friend = UIContext.Get<friend.msg.Friend>(go);

        ShowChildView<RequestPanel>(-1, friend, false);
    }

    private void SetHint()
    {
        if (FriendMgr.Instance.HasFriendRequest())
        {
            m_hint.SetActive(true);
        }
        else
        {
            m_hint.SetActive(false);
        }
    }

    /// <summary>
    /// Shows count over limit, for example 12 friends with a limit of 50 gives 12/50.
    /// </summary>
    private void SetFriendNum()
    {
        int friendsCount = FriendMgr.Instance.GetFriends().Count;

        View.SetLabelText(txt_friendNum, friendsCount + "/" + FriendMgr.Instance.GetFriendLimit());
    }

    /// <summary>
    /// Row callback for the scroll panel; negative indexes are ignored, and any other index must be
    /// valid in the friends list assigned before Reset.
    /// </summary>
    private void FillFriendCell(GameObject newCell, int index)
    {
        if (index < 0)
        {
            return;
        }
        
        friend.msg.Friend friend = friends[index];

        GMyFriend gFriend = newCell.GetComponent<GMyFriend>();

        View.SetLabelText(gFriend.txt_time, Utils.GetString(TXT_LAST_LOGIN, Utils.GetTime(friend.secondsFromLastLogin)));

        int level = friend.level;
        string name = friend.name;

        View.SetLabelText(gFriend.m_level, level.ToString());
        View.SetLabelText(gFriend.m_name, name);

        bool hasNewMessage = FriendMgr.Instance.HasNewMessasge(friend.roleId);
        gFriend.m_messageHint.SetActive(hasNewMessage);
        gFriend.m_hint.SetActive(hasNewMessage);

        int heroTypeId = friend.mainHeroTypeId;

        HeroCfg heroCfg = HeroCfg.Get(heroTypeId);

        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

        View.SetUISpriteName(gFriend.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);

        View.SetUISpriteName(gFriend.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality));

        // The detail button carries the role id for OnClickDetail, and the row's m_friend carries
        // the whole Friend entry.
        UIContext.Attach(gFriend.btn_detail, friend.roleId);

        UIEventListener.Get(gFriend.btn_detail).onClick = this.OnClickDetail;

        UIContext.Attach(gFriend.m_friend, friend);

        View.SetLabelText(gFriend.txt_zhanli, friend.zhanli.ToString());
    }

    /// <summary>
    /// Sorts a new list holding the manager's entries, so FriendMgr's own list keeps its order.
    /// </summary>
    private static List<friend.msg.Friend> GetSortedFriends()
    {
        List<friend.msg.Friend> sorted = new List<friend.msg.Friend>(FriendMgr.Instance.GetFriends());

        sorted.Sort(new FriendMgr.FriendComparer());
        return sorted;
    }

    private void FillFriend()
    {
        scrollPanel.Clear();

        friends = GetSortedFriends();

        scrollPanel.Reset(friends.Count, FillFriendCell);

        // The empty-list background shows only when there are no friends.
        m_bg_friends.SetActive(friends.Count == 0);
    }

    private void OnClickDetail(GameObject go)
    {
        PlayClick();

        long roleId = UIContext.Get<long>(go);

        reviewFriendRoleId = roleId;

        ShowChildView<FriendInfoPanel>(-1, roleId, false);
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    /// <summary>
    /// Finds widgets by child path, so a moved child breaks the lookup, then registers the view
    /// with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

		m_bg_friends = transform.Find( "m_bg_friends" ).gameObject;		

		btn_back = transform.Find("btn_back").gameObject;

		btn_addFriend = transform.Find("btn_addFriend").gameObject;

		scp_friend = transform.Find("friend_select/scp_friend").gameObject;

		m_cell = View.AddComponentIfNotExist<GMyFriend>(  transform.Find( "friend_select/scp_friend/panel/m_cell" ).gameObject );

		m_hint = transform.Find( "m_hint" ).gameObject;

		txt_friendNum = transform.Find( "amount/txt_friendNum" ).gameObject;

		ViewManager.GetInstance().addView(this);
    }
}
