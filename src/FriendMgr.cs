/*
 * Keeps the client's copy of friends, pending requests, unread flags and fetched conversations,
 * all filled from server messages. Init must run first, since it hooks the server message handlers
 * and the chat events raised by FriendChatPanel. Handlers update the lists where needed and
 * forward the message to the matching FriendEvent delegate for views. Conversations are fetched
 * once per friend and then kept current by appending incoming and sent lines. Closing the session
 * clears all four collections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using cfg;
using friend.msg;
using Net;
using UnityEngine;

public class FriendMgr : Singleton<FriendMgr>
{
    #region public static fields
    /// <summary>
    /// Filled by Init; stays null until then.
    /// </summary>
    public static string STRING_OFFLINE;
    #endregion

    #region constants
    private const int OFFLINE_STRING_ID = 205;
    /// <summary>
    /// Fixed cap used only by ReachFriendLimit; the VIP-based cap comes from GetFriendLimit.
    /// </summary>
    private const int FRIENDS_LIMIT = 30;

    private const int FRIEND_EXCEED_LIMIT_TIP_ID = 214;
    private const int EXCEED_FRIEND_LIMIT_TIP_ID = 213;
    #endregion

    #region private fields
    private readonly List<Friend> friends = new List<Friend>();
    private readonly List<Friend> requests = new List<Friend>();
    /// <summary>
    /// Role ids of friends with unread messages; drives HasNewMessasge, ShowNotify and the friend
    /// hint.
    /// </summary>
    private readonly List<long> hasNewMessageFriends = new List<long>();
    private readonly FriendComparer comparer = new FriendComparer();

    /// <summary>
    /// Conversations already fetched, keyed by friend role id; each entry's content list is
    /// appended to in place as lines arrive or are sent.
    /// </summary>
    private readonly Dictionary<long, Conversation> conversations = new Dictionary<long, Conversation>();
    #endregion

    #region constructors
    public FriendMgr()
    {
    }
    #endregion

    #region public methods
    /// <summary>
    /// Returns the live list, not a copy; it is sorted with FriendComparer after the full load,
    /// online and offline changes and single adds.
    /// </summary>
    public List<Friend> GetFriends()
    {
        return this.friends;
    }

    public List<friend.msg.Friend> GetRequests()
    {
        return requests;
    }

    /// <summary>
    /// True when the count has reached the VIP limit, not only when over it: with 20 friends and a
    /// limit of 20 it returns true.
    /// </summary>
    public bool ExceedFriendLimit()
    {
        int friendCount = this.friends.Count;

        VipCfg cfg = VipCfg.Get(RoleMgr.Instance.VipLevel);
        int friendLimit = cfg.rights[7];

        return friendCount >= friendLimit;
    }

    public int GetFriendLimit()
    {
        VipCfg cfg = VipCfg.Get(RoleMgr.Instance.VipLevel);
        return cfg.rights[7];
    }

    public bool ReachFriendLimit()
    {
        return this.friends.Count >= FRIENDS_LIMIT;
    }

    /// <summary>
    /// With no onGetFriendConversation handler nothing happens. A cached conversation is delivered
    /// synchronously and its unread mark cleared; otherwise a request goes out expecting
    /// SReviewFriendConversation, whose handler caches and delivers it.
    /// </summary>
    public void GetConversation(long friendRoleId)
    {
        if (FriendEvent.onGetFriendConversation != null)
        {
            if (conversations.ContainsKey(friendRoleId))
            {
                hasNewMessageFriends.Remove(friendRoleId);
                FriendEvent.onGetFriendConversation(conversations[friendRoleId]);
            }
            else
            {
                CReviewFriendConversation msg = new CReviewFriendConversation();
                msg.roleId = friendRoleId;

                OnlineMgr.Ins.Send(msg, typeof(SReviewFriendConversation));
            }
        }
    }

    public bool HasFriendRequest()
    {
        return this.requests.Count != 0;
    }

    public bool HasNewMessasge(long friendRoleId)
    {
        return this.hasNewMessageFriends.Contains(friendRoleId);
    }

    /// <summary>
    /// Must run before the first friend messages arrive, because the handlers are hooked only here.
    /// </summary>
    public void Init()
    {
        STRING_OFFLINE = Utils.GetString(OFFLINE_STRING_ID);

        SAllFriend.handler += OnSAllFriend;
        SAllFriendRequest.handler += OnSAllFriendRequest;
        SFriendMessage.handler += OnSFriendMessage;
        SFriendRequest.handler += OnSFriendRequest;
        SRemoveFriend.handler += OnSRemoveFriend;
        SReviewFriend.handler += OnSReviewFriend;
        SReviewFriendConversation.handler += OnSReviewFriendConversation;
        SReviewFriendFormation.handler += this.OnSReviewFriendFormation;
        SReviewFriendRequest.handler += OnSReviewFriendRequest;
        SSearchFriendFail.handler += OnSSearchFriendFail;
        SSearchFriendSucc.handler += OnSSearchFriendSucc;
        SRemoveFriendRequest.handler += OnSRemoveFriendRequest;
        SFriendOffline.handler += OnSFriendOffline;
        SFriendOnline.handler += OnSFriendOnline;
        SAddFriendFail.handler += OnSAddFriendFail;
        SFriend.handler += OnSFriend;
        SExceedFriendLimit.handler += OnSExceedFriendLimit;

        FriendEvent.onReadFriendMessage += OnReadFriendMessage;
        FriendEvent.onSendMessage += OnSendMessage;

        OnlineEvent.OnCloseSession += OnCloseSession;
    }

    /// <summary>
    /// Clears all cached state so a new session starts empty; the handlers hooked in Init stay in
    /// place.
    /// </summary>
    private void OnCloseSession()
    {
        this.friends.Clear();
        this.requests.Clear();
        this.hasNewMessageFriends.Clear();

        this.conversations.Clear();
    }

    public bool IsFriend(long roleId)
    {
        foreach (Friend f in this.friends)
        {
            if (f.roleId == roleId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Exact, case-sensitive match on the name.
    /// </summary>
    public bool IsFriend(string roleName)
    {
        foreach (Friend f in this.friends)
        {
            if (f.name.Equals(roleName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Updates the first friend with that id in place; the list is not re-sorted here, so a level
    /// change shows in the order only at the next sort.
    /// </summary>
    public void UpdateFriendInfo(long roleId, int zhanli, int level, int mainHeroTypeId, int secondsFromLastLogin)
    {
        foreach (Friend f in this.friends)
        {
            if (f.roleId == roleId)
            {
                f.zhanli = zhanli;
                f.level = level;
                f.mainHeroTypeId = mainHeroTypeId;
                f.secondsFromLastLogin = secondsFromLastLogin;
                break;
            }
        }
    }

    public void UpdateTianTiRank(long roleId, int rank)
    {
        foreach (Friend f in friends)
        {
            if (f.roleId == roleId)
            {
                f.jjcRank = rank;
                break;
            }
        }
    }

    public Friend GetFriend(long friendId)
    {
        foreach (Friend friend in this.friends)
        {
            if (friend.roleId == friendId)
            {
                return friend;
            }
        }

        return null;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Replaces the friend list from the server. Friends flagged hasNewMessage are added to the
    /// unread list, which is not cleared first. The hint is only turned on here, never off.
    /// </summary>
    private void OnSAllFriend(SAllFriend msg)
    {
        this.friends.Clear();

        foreach (Friend friend in msg.friends)
        {
            this.friends.Add(friend);

            if (friend.hasNewMessage)
            {
                this.hasNewMessageFriends.Add(friend.roleId);
            }
        }

        this.friends.Sort(this.comparer);

        if (this.hasNewMessageFriends.Count != 0 && RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.FriendHint, true);
        }
    }

    private void OnSAllFriendRequest(SAllFriendRequest msg)
    {
        requests.Clear();

        foreach (Friend friend in msg.friendsRequest)
        {
            this.requests.Add(friend);
        }

        if (this.requests.Count != 0 && RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.FriendHint, true);
        }
    }

    /// <summary>
    /// Marks unread before forwarding, so an open FriendChatPanel for this friend can clear the
    /// mark again through onReadFriendMessage. The line is stored only if that friend's
    /// conversation was already fetched; otherwise it is not kept here.
    /// </summary>
    private void OnSFriendMessage(SFriendMessage msg)
    {
        if (!this.hasNewMessageFriends.Contains(msg.roleId))
        {
            this.hasNewMessageFriends.Add(msg.roleId);
        }

        if (FriendEvent.onSFriendMessage != null)
        {
            FriendEvent.onSFriendMessage(msg);
        }

        if (RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.FriendHint, true);
        }

        if (this.conversations.ContainsKey(msg.roleId))
        {
            Conversation c = this.conversations[msg.roleId];

            friend.msg.Message m = new friend.msg.Message();
            m.content = msg.content;
            m.me = false;
            c.content.Add(m);
        }
    }

    private void OnSFriendRequest(SFriendRequest msg)
    {
        this.requests.Add(msg.friend);

        if (FriendEvent.onSFriendRequest != null)
        {
            FriendEvent.onSFriendRequest(msg);
        }

        if (RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.FriendHint, true);
        }
    }

    /// <summary>
    /// Removing inside foreach works only because the loop breaks at once; going on would make the
    /// enumerator throw InvalidOperationException.
    /// </summary>
    private void OnSRemoveFriend(SRemoveFriend msg)
    {
        foreach (Friend friend in this.friends)
        {
            if (friend.roleId == msg.roleId)
            {
                this.friends.Remove(friend);
                break;
            }
        }

        if (FriendEvent.onSRemoveFriend != null)
        {
            FriendEvent.onSRemoveFriend(msg);
        }

        this.hasNewMessageFriends.Remove(msg.roleId);
    }

    private void OnSReviewFriend(SReviewFriend msg)
    {
        if (FriendEvent.onSReviewFriend != null)
        {
            FriendEvent.onSReviewFriend(msg);
        }
    }

    /// <summary>
    /// The indexer replaces any earlier entry for the same friend instead of throwing.
    /// </summary>
    private void OnSReviewFriendConversation(SReviewFriendConversation msg)
    {
        this.hasNewMessageFriends.Remove(msg.roleId);

        conversations[msg.roleId] = msg.conversation;

        if (FriendEvent.onGetFriendConversation != null)
        {
            FriendEvent.onGetFriendConversation(msg.conversation);
        }
    }

    private void OnSReviewFriendFormation(SReviewFriendFormation msg)
    {
        if (FriendEvent.onSReviewFriendFormation != null)
        {
            FriendEvent.onSReviewFriendFormation(msg);
        }
    }

    private void OnSReviewFriendRequest(SReviewFriendRequest msg)
    {
        if (FriendEvent.onSReviewFriendRequest != null)
        {
            FriendEvent.onSReviewFriendRequest(msg);
        }
    }

    private void OnSSearchFriendFail(SSearchFriendFail msg)
    {
        if (FriendEvent.onSSearchFriendFail != null)
        {
            FriendEvent.onSSearchFriendFail(msg);
        }
    }

    private void OnSSearchFriendSucc(SSearchFriendSucc msg)
    {
        if (FriendEvent.onSSearchFriendSucc != null)
        {
            FriendEvent.onSSearchFriendSucc(msg);
        }
    }

    private void OnSRemoveFriendRequest(SRemoveFriendRequest msg)
    {
        foreach (Friend friend in this.requests)
        {
            if (friend.roleId == msg.roleId)
            {
                this.requests.Remove(friend);
                break;
            }
        }

        if (FriendEvent.onSRemoveFriendRequest != null)
        {
            FriendEvent.onSRemoveFriendRequest(msg);
        }
    }

    /// <summary>
    /// Re-sorts afterwards so online friends move ahead of offline ones.
    /// </summary>
    private void OnSFriendOffline(SFriendOffline msg)
    {
        foreach (Friend friend in this.friends)
        {
            if (msg.roleId == friend.roleId)
            {
                friend.isOnline = false;
                break;
            }
        }

        this.friends.Sort(this.comparer);
    }

    private void OnSFriendOnline(SFriendOnline msg)
    {
        foreach (Friend friend in this.friends)
        {
            if (msg.roleId == friend.roleId)
            {
                friend.isOnline = true;
                break;
            }
        }

        this.friends.Sort(this.comparer);
    }

    private void OnSFriend(SFriend msg)
    {
        this.friends.Add(msg.friend);
        this.friends.Sort(this.comparer);

        if (FriendEvent.onSFriend != null)
        {
            FriendEvent.onSFriend(msg);
        }
    }

    /// <summary>
    /// Both failure replies only show an alert with a fixed string id.
    /// </summary>
    private void OnSAddFriendFail(SAddFriendFail msg)
    {
        AlertBox.Show(FRIEND_EXCEED_LIMIT_TIP_ID);
    }

    private void OnSExceedFriendLimit(SExceedFriendLimit msg)
    {
        AlertBox.Show(EXCEED_FRIEND_LIMIT_TIP_ID);
    }

    /// <summary>
    /// Raised by FriendChatPanel when it shows an incoming line for the open friend.
    /// </summary>
    private void OnReadFriendMessage(long roleId)
    {
        this.hasNewMessageFriends.Remove(roleId);
    }

    /// <summary>
    /// Raised by FriendChatPanel after a send; mirrors OnSFriendMessage with me = true so a
    /// reopened chat shows the player's own lines from the cache.
    /// </summary>
    private void OnSendMessage(long friendRoleId, string msg)
    {
        if (this.conversations.ContainsKey(friendRoleId))
        {
            Conversation c = this.conversations[friendRoleId];

            friend.msg.Message m = new friend.msg.Message();
            m.content = msg;
            m.me = true;
            c.content.Add(m);
        }
    }

    /// <summary>
    /// True while any friend has unread messages or any request is pending.
    /// </summary>
    public bool ShowNotify()
    {
        if (hasNewMessageFriends.Count > 0 || requests.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 for an id not in the list, which callers can't tell apart from a real 0.
    /// </summary>
    public int GetFriendLastLoginTime(long friendId)
    {
        foreach (Friend friend in friends)
        {
            if (friend.roleId == friendId)
            {
                return friend.secondsFromLastLogin;
            }
        }
        return 0;
    }
    #endregion

    #region sort
    public class FriendComparer : IComparer<Friend>
    {
        #region public methods
        /// <summary>
        /// Orders online friends first, then higher level first, then by name with the
        /// culture-sensitive string.CompareTo. Example: both online, levels 30 and 25 gives 25 - 30
        /// = -5, so the level-30 friend comes first; equal levels fall through to the name
        /// comparison.
        /// </summary>
        public int Compare(Friend f1, Friend f2)
        {
            if (f1.isOnline && !f2.isOnline)
            {
                return -1;
            }
            else if (!f1.isOnline && f2.isOnline)
            {
                return 1;
            }
            else if (f1.level == f2.level)
            {
                return f1.name.CompareTo(f2.name);
            }
            else
            {
                return f2.level - f1.level;
            }
        }
        #endregion
    }
    #endregion
}
