/*
 * Keeps the latest world and union chat messages received from the network and draws them in a
 * sliding panel. ChatMgr registers network handlers in Init and turns each server message into a
 * ChatInfo. It appends that ChatInfo to its channel's list, trims the list to 20 and raises a
 * ChatEvent delegate. ChatPanel subscribes to those delegates while shown and adds a cell for each
 * new message on its current channel. Joining a room sends the newest timestamp held for that
 * channel, and leaving clears the unread flags. Closing the session empties both lists and resets
 * the timestamps, but keeps LastChatTime, which the panel uses to throttle sending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using chat.msg;
using cfg;

public class ChatEvent
{
    /// <summary>
    /// Invoked with the ChatInfo just stored for channel type 1, before the list is trimmed;
    /// listeners cast the object back to ChatInfo.
    /// </summary>
    public static Utils.ObjectDelegate OnAddChatInfoWorld;
    /// <summary>
    /// Same as the world delegate, for channel type 2.
    /// </summary>
    public static Utils.ObjectDelegate OnAddChatInfoUnion;
    /// <summary>
    /// Invoked after a join response, a leave or a new-message notice, so listeners can reread
    /// HasNewChatWorld and HasNewChatUnion.
    /// </summary>
    public static Utils.VoidDelegate OnChatNewChanged;
}

/// <summary>
/// 聊天管理器
/// </summary>
public class ChatMgr : Singleton<ChatMgr>
{
    /// <summary>
    /// JoinChatRoom and SendChat map World to channel type 1 and Union to 2, the numbers carried by
    /// the server messages.
    /// </summary>
    public enum ChatChannel
    {
        World, //世界
        Union //军团
    }

    /// <summary>
    /// 聊天面板最大的聊天记录数量
    /// </summary>
    private const int MAX_CHAT_NUM = 20;

    /// <summary>
    /// Oldest message first: addChatMessage appends at the end and removes from index 0, so at most
    /// MAX_CHAT_NUM entries remain once it returns.
    /// </summary>
    private readonly List<ChatInfo> mListChatWorld = new List<ChatInfo>();
    private readonly List<ChatInfo> mListChatUnion = new List<ChatInfo>();

    /// <summary>
    /// Highest message timestamp seen per channel. It is 0 before any message arrives and after the
    /// session closes, and JoinChatRoom sends it with the join request.
    /// </summary>
    private int mLastTimestampWorld;
    private int mLastTimestampUnion;

    /// <summary>
    /// Value of Time.realtimeSinceStartup at the last accepted send, set by ChatPanel; it starts at
    /// 0 and OnCloseSession leaves it unchanged.
    /// </summary>
    public float LastChatTime { get; set; }

    /// <summary>
    /// Returns the live list, not a copy, so it changes as messages arrive or are trimmed.
    /// </summary>
    public List<ChatInfo> ListChatWorld
    {
        get { return mListChatWorld; }
    }

    public List<ChatInfo> ListChatUnion
    {
        get { return mListChatUnion; }
    }

    /// <summary>
    /// Hooks the three server message handlers and the session close, then resets the unread flags
    /// and the send time.
    /// </summary>
    public void Init()
    {
        chat.msg.SJoinChatRoom.handler += OnSJoinChatRoom;
        chat.msg.SChat.handler += OnSChat;
        chat.msg.SChatNewMessage.handler += OnSChatNewMessage;

        OnlineEvent.OnCloseSession += OnCloseSession;

        HasNewChatWorld = false;
        HasNewChatUnion = false;

        LastChatTime = 0;
    }

    /// <summary>
    /// Forgets all chat state of the closed session but does not raise OnChatNewChanged.
    /// </summary>
    private void OnCloseSession()
    {
        mListChatWorld.Clear();
        mListChatUnion.Clear();
        mLastTimestampWorld = 0;
        mLastTimestampUnion = 0;
        HasNewChatWorld = false;
        HasNewChatUnion = false;
    }

    /// <summary>
    /// 是否有新的世界聊天消息
    /// </summary>
    public bool HasNewChatWorld { get; protected set; }

    /// <summary>
    /// 是否有新的军团聊天消息
    /// </summary>
    public bool HasNewChatUnion { get; protected set; }

    /// <summary>
    /// Stores the batch returned for a join in order, each message raising the add delegate, then
    /// marks that channel as read. Channel types other than 1 and 2 store nothing and change no
    /// flag, yet listeners are still notified.
    /// </summary>
    private void OnSJoinChatRoom(SJoinChatRoom msg)
    {
        foreach (var item in msg.messages)
        {
            addChatMessage(item, msg.channelType);
        }

        switch (msg.channelType)
        {
            case 1:
                HasNewChatWorld = false;
                break;
            case 2:
                HasNewChatUnion = false;
                break;
        }

        if (ChatEvent.OnChatNewChanged != null)
        {
            ChatEvent.OnChatNewChanged();
        }
    }

    /// <summary>
    /// A single pushed message goes through the same path as the join batch but leaves the unread
    /// flags alone.
    /// </summary>
    private void OnSChat(SChat msg)
    {
        chat.msg.Message message = msg.message;

        addChatMessage(message, msg.channelType);
    }

    /// <summary>
    /// Copies the network message into a ChatInfo and files it by channel type; any type but 1 or 2
    /// is dropped.
    /// </summary>
    private void addChatMessage(chat.msg.Message message, int channelType)
    {
        ChatInfo chatInfo = new ChatInfo();
        chatInfo.content = message.content;
        chatInfo.heroTypeId = message.mainHeroTypeId;
        chatInfo.roleName = message.sender;
        chatInfo.level = message.level;
        chatInfo.timestamp = message.timestamp;
        chatInfo.vipLevel = message.vipLevel;
        // Whether the player wrote the message is judged only by comparing the sender name with
        // the current role name.
        chatInfo.isSelfSend = (message.sender == RoleMgr.Instance.RoleName);

        if (channelType == 1) //聊天信息是世界
        {
            // Only ever raises the stored timestamp, so an older message arriving late does not
            // move it back.
            if (message.timestamp > mLastTimestampWorld)
            {
                mLastTimestampWorld = message.timestamp;
            }

            mListChatWorld.Add(chatInfo);

            if (ChatEvent.OnAddChatInfoWorld != null)
            {
                ChatEvent.OnAddChatInfoWorld(chatInfo);
            }

            // Trimming runs after the delegate, so a listener can see 21 entries: with 20 stored,
            // the add makes 21, then index 0 is removed to return to 20.
            while (mListChatWorld.Count > MAX_CHAT_NUM)
            {
                mListChatWorld.RemoveAt(0);
            }
        }
        else if (channelType == 2) //聊天信息是军团
        {
            if (message.timestamp > mLastTimestampUnion)
            {
                mLastTimestampUnion = message.timestamp;
            }

            mListChatUnion.Add(chatInfo);

            if (ChatEvent.OnAddChatInfoUnion != null)
            {
                ChatEvent.OnAddChatInfoUnion(chatInfo);
            }

            while (mListChatUnion.Count > MAX_CHAT_NUM)
            {
                mListChatUnion.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// The join request carries the newest timestamp held for the chosen channel, or 0 if none.
    /// </summary>
    public void JoinChatRoom(ChatChannel chatChannel)
    {
        CJoinChatRoom joinChatRoom = new CJoinChatRoom();

        switch (chatChannel)
        {
            case ChatChannel.World:
                joinChatRoom.channelType = 1;
                joinChatRoom.timestamp = mLastTimestampWorld;
                break;
            case ChatChannel.Union:
                joinChatRoom.channelType = 2;
                joinChatRoom.timestamp = mLastTimestampUnion;
                break;
        }

        OnlineMgr.Ins.Send(joinChatRoom);
    }

    /// <summary>
    /// Sends the text as given. ChatPanel checks length, sensitive words and rate before calling;
    /// this method checks nothing.
    /// </summary>
    public void SendChat(string content, ChatChannel chatChannel)
    {
        chat.msg.CSendChat sendChat = new chat.msg.CSendChat();

        sendChat.message = content;

        switch (chatChannel)
        {
            case ChatChannel.World:
                sendChat.channelType = 1;
                break;
            case ChatChannel.Union:
                sendChat.channelType = 2;
                break;
        }

        OnlineMgr.Ins.Send(sendChat);
    }

    /// <summary>
    /// Leaves without naming a channel, then clears both unread flags and notifies listeners.
    /// </summary>
    public void LeaveChatRoom()
    {
        CLeaveChatRoom chatRoom = new CLeaveChatRoom();
        
        OnlineMgr.Ins.Send(chatRoom);

        HasNewChatWorld = false;
        HasNewChatUnion = false;

        if (ChatEvent.OnChatNewChanged != null)
        {
            ChatEvent.OnChatNewChanged();
        }
    }

    /// <summary>
    /// A server notice that a channel has unseen messages; it only sets the flag, and no message is
    /// stored here.
    /// </summary>
    private void OnSChatNewMessage(SChatNewMessage msg)
    {
        switch (msg.channelType)
        {
            case 1:
                HasNewChatWorld = true;
                break;
            case 2:
                HasNewChatUnion = true;
                break;
        }

        if (ChatEvent.OnChatNewChanged != null)
        {
            ChatEvent.OnChatNewChanged();
        }
    }
}

/// <summary>
/// Per-message data copied from the network message; ChatPanel reads timestamp as seconds since
/// 1970.
/// </summary>
public sealed class ChatInfo
{
    public string roleName;
    public string content;
    public int level;
    public int timestamp;
    public int heroTypeId;
    public bool isSelfSend;
    public int vipLevel;
}

/// <summary>
/// 聊天主界面
/// 默认以屏幕宽高比为960:640计算坐标
/// </summary>
public class ChatPanel : View
{
    private const int PANEL_WIDTH = 750;
    private const int PANEL_HEIGHT = 640;
    /// <summary>
    /// Reference screen of 960 by 640; onInit uses this width when the screen is narrower than 3:2.
    /// </summary>
    private const int SCREEN_DEFAULT_WIDTH = 960;
    private const int SCREEN_DEFAULT_HEIGHT = 640;

    /// <summary>
    /// 您当前的VIP等级是VIP{0}
    /// </summary>
    private const int TXT_VIP_LEVEL_0 = 723;

    /// <summary>
    /// 您当前的VIP等级是
    /// </summary>
    private const int TXT_VIP_LEVEL_ATLAS = 734;

    /// <summary>
    /// 你输入的内容超出了允许的最大数目 {0}，请仔细检查后再登录发送 
    /// </summary>
    private const int TXT_EXCEED_CHAT_MAX_LENGTH = 820;

    /// <summary>
    /// 抱歉，你输入的内容含有敏感词，请仔细检查。
    /// </summary>
    private const int TXT_CONTAINS_SENSITIVE_WORD_TIP = 736;

    /// <summary>
    /// 您发言太快，请不要过于着急。  
    /// </summary>
    private const int TXT_SPEAK_TOO_QUICK = 865;

    /// <summary>
    /// 你当前没有加入军团，请先加入一个军团 
    /// </summary>
    private const int TXT_NOT_IN_JUNTUAN = 1237;

    /// <summary>
    /// 功能尚未开放！
    /// </summary>
    private const int TXT_UNION_NOPEN = 334;

    /// <summary>
    /// 是否正在显示
    /// </summary>
    private bool mShowing = false;

    /// <summary>
    /// 是否正在隐藏
    /// </summary>
    private bool mHiding = false;

    /// <summary>
    /// Original local z of the panel, kept so the slide animations change only x.
    /// </summary>
    private float z;

    /// <summary>
    /// 隐藏界面时的移动偏移
    /// </summary>
    private float mHideMoveOffset;

    /// <summary>
    /// 显示界面时的移动偏移
    /// </summary>
    private float mShowMoveOffset;

    /// <summary>
    /// Channel currently shown. Only onInit sets it to World, so it is kept between a hide and the
    /// next show.
    /// </summary>
    private ChatMgr.ChatChannel mChatChannel;

    private GameObject btn_chat_switch;
    private GameObject btn_send;
    private GameObject scp_chat_messages;
    private GChatMessageCell m_cell;
    private GameObject btn_union_off;
    private GameObject btn_world_off;
    private GameObject btn_union_on;
    private GameObject btn_world_on;
    private GameObject m_input;
    private GameObject txt_message_to_send;

    /// <summary>
    /// Works out two x positions so the panel slides between off-screen left and its shown spot. At
    /// an aspect ratio of at least 1.5, the width in 640-high units is the aspect ratio times 640:
    /// at 1920 by 1080 that is about 1137.8, giving hide -568.9-480 = -1048.9 and show -568.9+480 =
    /// -88.9. Narrower screens use the 960 width, giving -960 and 0.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        z = gameObject.transform.localPosition.z;

        //一切为了居中显示
        float p = 1.5f;
        float moveDistance = 480f;

        if ((float)Screen.width / (float)Screen.height >= p)
        {
            float parent640Width = (float)Screen.width / (float)Screen.height * SCREEN_DEFAULT_HEIGHT;

            mHideMoveOffset = -parent640Width * 0.5f - moveDistance;
            mShowMoveOffset = -parent640Width * 0.5f + moveDistance;
        }
        else
        {
            mHideMoveOffset = -0.5f * SCREEN_DEFAULT_WIDTH - moveDistance;
            mShowMoveOffset = -0.5f * SCREEN_DEFAULT_WIDTH + moveDistance;
        }

        mChatChannel = ChatMgr.ChatChannel.World;

        UIEventListener.Get(btn_chat_switch).onClick = OnClickChatSwitch;
        UIEventListener.Get(btn_world_off).onClick = OnClickChatWorld;
        UIEventListener.Get(btn_world_on).onClick = OnClickChatWorld;
        UIEventListener.Get(btn_union_off).onClick = OnClickChatUnion;
        UIEventListener.Get(btn_union_on).onClick = OnClickChatUnion;
        UIEventListener.Get(btn_send).onClick = OnClickSend;
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// Subscribes before joining, so messages in the join response are drawn as cells after the
    /// stored ones that fillChatInfos has just drawn. Both animation flags are reset so the switch
    /// button works again once showAnim finishes.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        ChatEvent.OnAddChatInfoWorld += OnAddChatInfoWorld;
        ChatEvent.OnAddChatInfoUnion += OnAddChatInfoUnion;

        mShowing = false;
        mHiding = false;

        fillChatInfos();
        setChannelButtons(mChatChannel);

        Singleton<ChatMgr>.Instance.JoinChatRoom(mChatChannel);

        StartCoroutine(showAnim());
    }

    /// <summary>
    /// Unsubscribes so a hidden panel adds no cells, and leaves the chat room, which clears both
    /// unread flags.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        ChatEvent.OnAddChatInfoWorld -= OnAddChatInfoWorld;
        ChatEvent.OnAddChatInfoUnion -= OnAddChatInfoUnion;

        Singleton<ChatMgr>.Instance.LeaveChatRoom();
    }

    /// <summary>
    /// Ignored while a slide is running; otherwise the panel slides out and hides.
    /// </summary>
    private void OnClickChatSwitch(GameObject go)
    {
        if (mHiding || mShowing)
        {
            return;
        }

        Singleton<AudioMgr>.Instance.PlayClickButton();

        StartCoroutine(hideAnim());
    }

    /// <summary>
    /// The click sound plays even when World is already shown; reselecting it does nothing else.
    /// </summary>
    private void OnClickChatWorld(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        if (mChatChannel == ChatMgr.ChatChannel.World)
        {
            return;
        }

        mChatChannel = ChatMgr.ChatChannel.World;

        setChannelButtons(mChatChannel);

        Singleton<ChatMgr>.Instance.JoinChatRoom(mChatChannel);

        fillChatInfos();
    }

    /// <summary>
    /// Membership is checked before the current-channel test, so a player outside a union always
    /// gets the alert, whatever channel is current.
    /// </summary>
    private void OnClickChatUnion(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        if (!Singleton<JunTuanMgr>.Instance.IsInJunTuan)
        {
            AlertBox.Show(TXT_NOT_IN_JUNTUAN);
            return;
        }

        if (mChatChannel == ChatMgr.ChatChannel.Union)
        {
            return;
        }

        mChatChannel = ChatMgr.ChatChannel.Union;

        setChannelButtons(mChatChannel);

        Singleton<ChatMgr>.Instance.JoinChatRoom(mChatChannel);

        fillChatInfos();
    }

    /// <summary>
    /// Exactly one button of each pair is active: the on button of the current channel and the off
    /// button of the other.
    /// </summary>
    private void setChannelButtons(ChatMgr.ChatChannel channel)
    {
        if (channel == ChatMgr.ChatChannel.Union)
        {
            btn_world_off.SetActive(true);
            btn_world_on.SetActive(false);

            btn_union_off.SetActive(false);
            btn_union_on.SetActive(true);
        }
        else if (channel == ChatMgr.ChatChannel.World)
        {
            btn_world_off.SetActive(false);
            btn_world_on.SetActive(true);

            btn_union_off.SetActive(true);
            btn_union_on.SetActive(false);
        }
    }

    /// <summary>
    /// Springs back to the hidden offset and calls Hide after 0.2 seconds; mHiding blocks the
    /// switch button meanwhile.
    /// </summary>
    IEnumerator hideAnim()
    {
        mHiding = true;

        SpringPosition.Begin(gameObject, new Vector3(mHideMoveOffset, 0, z), 30);
        yield return(new WaitForSeconds(0.2f));
        Hide();

        mHiding = false;
    }

    /// <summary>
    /// Places the panel at the hidden offset, waits a frame, then springs it to the shown offset.
    /// After 0.3 seconds it snaps to the exact position whether or not the spring has settled.
    /// </summary>
    IEnumerator showAnim()
    {
        mShowing = true;

        gameObject.transform.localPosition = new Vector3(mHideMoveOffset, 0, z);
        yield return(true);
        SpringPosition.Begin(gameObject, new Vector3(mShowMoveOffset, 0, z), 20);
        yield return(new WaitForSeconds(0.3f));

        gameObject.transform.localPosition = new Vector3(mShowMoveOffset, 0, z);
        yield return(true);
        mShowing = false;
    }

    /// <summary>
    /// Rebuilds every cell from the manager's list for the current channel and scrolls to the last
    /// cell, the newest message.
    /// </summary>
    private void fillChatInfos()
    {
        List<ChatInfo> chatInfos = null;

        switch (mChatChannel)
        {
            case ChatMgr.ChatChannel.World:
                chatInfos = Singleton<ChatMgr>.Instance.ListChatWorld;
                break;
            case ChatMgr.ChatChannel.Union:
                chatInfos = Singleton<ChatMgr>.Instance.ListChatUnion;
                break;
        }

        UIScrollPanel scrollPanel = scp_chat_messages.GetComponent<UIScrollPanel>();

        scrollPanel.Clear();

        foreach (var item in chatInfos)
        {
            GameObject newObj = scrollPanel.MakeCell();

            scrollPanel.AddLast(newObj);

            GChatMessageCell cell = newObj.GetComponent<GChatMessageCell>();

            fillChatInfo(cell, item);
        }

        scrollPanel.ReRange();

        scrollPanel.MoveTo(scrollPanel.ListCell.Count - 1);
    }

    /// <summary>
    /// Fills one cell with the hero head (looked up through the hero's model config), the level,
    /// the name, the self or other bubble, the send time and the VIP icon.
    /// </summary>
    private void fillChatInfo(GChatMessageCell gChatMessageCell, ChatInfo chatInfo)
    {
        HeroCfg hero = HeroCfg.Get(chatInfo.heroTypeId);
        HeroModelCfg heroModel = HeroModelCfg.Get(hero.modelId);

        View.SetUISpriteName(gChatMessageCell.m_head_icon, heroModel.headAtlas, heroModel.headSprite);
        View.SetUISpriteName(gChatMessageCell.m_head_frame, HeroMgr.GetHeadFrameName(hero.quality));

        View.SetLabelText(gChatMessageCell.txt_level, chatInfo.level.ToString());

        View.SetLabelText(gChatMessageCell.txt_role_name, chatInfo.roleName);

        // Recomputes authorship from the name instead of reading isSelfSend; both use the same
        // comparison.
        bool isSelfSend = chatInfo.roleName == RoleMgr.Instance.RoleName;

        gChatMessageCell.m_bg_self.SetActive(isSelfSend);
        gChatMessageCell.m_bg_other.SetActive(!isSelfSend);
        gChatMessageCell.txt_message_self.SetActive(isSelfSend);
        gChatMessageCell.txt_message_other.SetActive(!isSelfSend);

        if (isSelfSend)
        {
            View.SetLabelText(gChatMessageCell.txt_message_self, chatInfo.content);
        }
        else
        {
            View.SetLabelText(gChatMessageCell.txt_message_other, chatInfo.content);
        }

        // Converts seconds since 1970 into 100 ns ticks, at 1000 ms per second and 10000 ticks per
        // ms. The 1000L literal makes the product a long, so large timestamps cannot overflow int.
        // For 3600 the result is 36,000,000,000 ticks after 1 January 1970, shown as 01:00, and no
        // time-zone conversion is applied.
        long ms = chatInfo.timestamp * 1000L;
        long baseTicks = new System.DateTime(1970, 1, 1).Ticks;
        long ticks = baseTicks + ms * 10000L;
        System.DateTime dateTime = new System.DateTime(ticks);
        int hour = dateTime.Hour;
        int min = dateTime.Minute;

        // Pads the hour and minute to two digits each, so hour 9 and minute 5 give 09:05.
        string str = (hour < 10 ? "0" : string.Empty) + hour + ":" + (min < 10 ? "0" : string.Empty) + min;

        View.SetLabelText(gChatMessageCell.txt_time, str);

        // A VIP level of 0 or below hides the icon; a higher level looks up its icon in VipCfg.
        if (chatInfo.vipLevel > 0)
        {
            gChatMessageCell.m_vip_level.SetActive(true);

            VipCfg vipCfg = VipCfg.Get(chatInfo.vipLevel);
            View.SetUISpriteName(gChatMessageCell.m_vip_level, vipCfg.iconAtlas, vipCfg.iconSprite);
        }
        else
        {
            gChatMessageCell.m_vip_level.SetActive(false);
        }
    }

    /// <summary>
    /// Messages for a channel that is not shown are skipped here. They are still stored in ChatMgr
    /// and appear on the next fillChatInfos.
    /// </summary>
    private void OnAddChatInfoWorld(object obj)
    {
        if (mChatChannel != ChatMgr.ChatChannel.World)
        {
            return;
        }

        ChatInfo chatInfo = (ChatInfo)obj;

        addChatInfo(chatInfo);
    }

    private void OnAddChatInfoUnion(object obj)
    {
        if (mChatChannel != ChatMgr.ChatChannel.Union)
        {
            return;
        }

        ChatInfo chatInfo = (ChatInfo)obj;

        addChatInfo(chatInfo);
    }

    /// <summary>
    /// Appends one cell for a single new message without rebuilding the others, then scrolls to the
    /// bottom.
    /// </summary>
    private void addChatInfo(ChatInfo chatInfo)
    {
        UIScrollPanel scrollPanel = scp_chat_messages.GetComponent<UIScrollPanel>();

        GameObject newObj = scrollPanel.MakeCell();

        scrollPanel.AddLast(newObj);

        GChatMessageCell cell = newObj.GetComponent<GChatMessageCell>();

        fillChatInfo(cell, chatInfo);

        scrollPanel.ReRange();

        scrollPanel.MoveTo(scrollPanel.ListCell.Count - 1);
    }

    /// <summary>
    /// Runs the checks in order: empty after trimming, too long, sensitive words, then too soon
    /// after the last send. Only a message that passes all four is sent, and only then is
    /// LastChatTime updated, so rejected attempts do not restart the wait. Because LastChatTime
    /// starts at 0, the first send is timed from application start.
    /// </summary>
    private void OnClickSend(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        string content = GetLabelText(txt_message_to_send);

        content = content.Trim();

        if (content.Length == 0)
        {
            return;
        }

        if (content.Length > Consts.CHAT_MESSAGE_MAX_LENGTH)
        {
            AlertBox.Show(ChatPanel.TXT_EXCEED_CHAT_MAX_LENGTH, Consts.CHAT_MESSAGE_MAX_LENGTH);
            return;
        }

        if (SensitiveWordMgr.Instance.ContainsSensitiveWord(content))
        {
            AlertBox.Show(ChatPanel.TXT_CONTAINS_SENSITIVE_WORD_TIP);
            return;
        }

        //在游戏中过快的发言，可能有被当成广告的危险，应禁止玩家这样做的行为
        if (Time.realtimeSinceStartup - Singleton<ChatMgr>.Instance.LastChatTime < Consts.CHAT_FREQUENCY)
        {
            AlertBox.Show(ChatPanel.TXT_SPEAK_TOO_QUICK);
            return;
        }

        Debug.LogError(content);

        Singleton<ChatMgr>.Instance.LastChatTime = Time.realtimeSinceStartup;
        Singleton<ChatMgr>.Instance.SendChat(content, mChatChannel);

        SetLabelText(txt_message_to_send, string.Empty);

        m_input.GetComponent<UIInput>().value = string.Empty;
    }

    /// <summary>
    /// Finds child objects by fixed hierarchy paths, so renaming or moving them breaks these
    /// lookups, then registers the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        btn_chat_switch = transform.Find("root/btn_chat_switch").gameObject;
        btn_send = transform.Find("root/btn_send").gameObject;
        scp_chat_messages = transform.Find("root/content/scp_chat_messages").gameObject;
        m_cell = View.AddComponentIfNotExist<GChatMessageCell>(transform.Find("root/content/scp_chat_messages/panel/m_cell").gameObject);
        btn_union_off = transform.Find("root/GameObject/btn_union_off").gameObject;
        btn_world_off = transform.Find("root/GameObject/btn_world_off").gameObject;
        btn_union_on = transform.Find("root/GameObject/btn_union_on").gameObject;
        btn_world_on = transform.Find("root/GameObject/btn_world_on").gameObject;
        m_input = transform.Find("root/m_input").gameObject;
        txt_message_to_send = transform.Find("root/m_input/txt_message_to_send").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
