/*
 * Shows a one-to-one chat with a friend and sends new lines to the server. onShow subscribes to
 * FriendEvent, records the friend's main hero from the passed FriendInfoParam, and asks FriendMgr
 * for the history, which comes back through OnGetFriendConversation, either at once from
 * FriendMgr's cache or after a server reply, and rebuilds the list. Incoming lines for this friend
 * are added live and reported as read. Sent lines are shown locally, sent as CFriendMessage and
 * raised as onSendMessage so FriendMgr's cached copy stays in step.
 */
using System;

using UnityEngine;

using cfg;
using Hashtable = System.Collections.Hashtable;
using Friend = friend.msg.Friend; 

using friend.msg;

public class FriendChatPanel : View
{
    private const int GAP = 10;

    private UIScrollPanel uiScrollPanel;
    private UIInput input;
    private FriendInfoParam friendInfoParam;
    private Conversation conversation;
    private float softClipHeight;
	
	private int friendMainHeroTypeId;
    #region UI控件变量

    private GameObject txt_name;

    private GameObject btn_send;

    private GameObject m_input;

    private GameObject txt_message;

    private GameObject btn_back;

    private GameObject scp_chat;

    private GChat m_cell;

    #endregion
	
	private float height = 70;
    #region constants
    private readonly int EXCEED_MAX_LENGTH_TIP = 217;
    private readonly int CONTAIN_SENSITIVE_WORD_TIP = 215;
    #endregion

    #region call-backs

	#region View methods
	protected override void onInit() 
	{
        layer = LAYER_UP_DIALOG;

		UIEventListener.Get(btn_back).onClick = this.OnClickBack;
		UIEventListener.Get(btn_send).onClick = this.OnClickSend;
		
		input = this.m_input.GetComponent<UIInput>();
		input.value = string.Empty;

        this.uiScrollPanel = scp_chat.GetComponent<UIScrollPanel>();
	}

	protected override void onDestroy()
	{

	}

	protected override void onShow(object param = null, Type childView = null)
	{
        Singleton<AudioMgr>.Instance.PlayUIAppear();

        input.value = string.Empty;
        uiScrollPanel.Clear();
        SetLabelText(txt_message, string.Empty);
		
		// param must be a FriendInfoParam; anything else becomes null here and the name lookup
		// below throws.
		this.friendInfoParam = param as FriendInfoParam;
		
		// Subscribing before FillConversation matters: FriendMgr.GetConversation does nothing when
		// onGetFriendConversation has no handler, and with a cached conversation it calls back
		// synchronously inside that call.
		FriendEvent.onGetFriendConversation += OnGetFriendConversation;
		FriendEvent.onSFriendMessage += OnSFriendMessage;

        SetLabelText(txt_name, this.friendInfoParam.name);

		// If more than one troop is main, the last one found wins; AddNewMessage uses this id for
		// the friend's avatar.
		foreach(Troop hero in this.friendInfoParam.troops)
		{
			if(hero.isMain)
			{
				friendMainHeroTypeId = hero.heroTypeId;
			}
		}
		this.FillConversation();
	}

	protected override void onHide(Type childView = null)
	{
		FriendEvent.onGetFriendConversation -= OnGetFriendConversation;
		FriendEvent.onSFriendMessage -= OnSFriendMessage;
	}
	#endregion

    private void OnClickBack(GameObject go)
    {
        this.PlayClick();
        this.Hide();
    }
	
    private void OnGetFriendConversation(Conversation conversation)
    {
        this.conversation = conversation;
        int convCount = conversation.content.Count;
        this.uiScrollPanel.Clear();

        for (int i = 0; i < convCount; i++)
        {
            friend.msg.Message msg = conversation.content[i];
            this.AddNewMessage(msg.content, msg.me);
        }
        this.ReRange();
    }

    private void FillConversation()
    {
        this.uiScrollPanel.Clear();
        this.input.value = string.Empty;

        Singleton<FriendMgr>.Instance.GetConversation(this.friendInfoParam.roleId);
    }

    /// <summary>
    /// Messages from other friends are ignored here and stay unread in FriendMgr. For this friend
    /// the line is shown and onReadFriendMessage clears the unread mark that FriendMgr set just
    /// before forwarding it.
    /// </summary>
    private void OnSFriendMessage(SFriendMessage msg)
    {
        if (msg.roleId == this.friendInfoParam.roleId)
        {
            this.AddNewMessage(msg.content, false);
            this.ReRange();

            if (FriendEvent.onReadFriendMessage != null)
            {
                FriendEvent.onReadFriendMessage(msg.roleId);
            }
        }
    }

    /// <summary>
    /// isMe shows the right-hand bubble with the player's own main hero avatar from FormationMgr;
    /// otherwise the left-hand bubble uses friendMainHeroTypeId. The head frame comes from the
    /// hero's quality. The collider is added after UpdateSize so it is sized from the resized
    /// widgets.
    /// </summary>
    private void AddNewMessage(string message, bool isMe)
    {
        GameObject go = this.uiScrollPanel.MakeCell();

        this.uiScrollPanel.AddCell(go);
        GChat g = go.GetComponent<GChat>();
        GameObject left = g.m_opponent;
        GameObject right = g.m_me;

        UITextFrame frame;
        if (isMe)
        {
            left.SetActive(false);
            frame = right.GetComponent<UITextFrame>();


            // 头像图片设置
            HeroCfg cfgMainHero = HeroCfg.Get(Singleton<FormationMgr>.Instance.GetMainHeroTypeId());
            HeroModelCfg cfg = HeroModelCfg.Get(cfgMainHero.modelId);

            View.SetUISpriteName(
                        g.m_myHead,
                        cfg.headAtlas,
                        cfg.headSprite, false);

            // 头像框设置
            View.SetUISpriteName(g.m_myHeadFrame, HeroMgr.GetHeadFrameName(cfgMainHero.quality), false);


        }
        else
        {
            right.SetActive(false);
            frame = left.GetComponent<UITextFrame>();


            // 头像图片设置
            HeroCfg cfgMainHero = HeroCfg.Get(this.friendMainHeroTypeId);
            HeroModelCfg cfg = HeroModelCfg.Get(cfgMainHero.modelId);


            View.SetUISpriteName(
                        g.m_friendHead,
                        cfg.headAtlas,
                        cfg.headSprite, false);

            // 头像框设置
            View.SetUISpriteName(g.m_friendHeadFrame, HeroMgr.GetHeadFrameName(cfgMainHero.quality), false);
        }

        frame.SetLabelText(message);
        frame.UpdateSize();

        NGUITools.AddWidgetCollider(go);
    }

    private void OnClickSend(GameObject go)
    {
        this.PlayClick();

        string message = this.input.value;
        // Text made only of spaces passes the first two checks but fails the Trim test and is
        // dropped without a message. The length limit is checked on the untrimmed text.
        if (message != null && message.Length > 0 && message.Trim().Length > 0)
        {
            if (message.Length > Consts.CHAT_MESSAGE_MAX_LENGTH)
            {
                AlertBox.Show(Utils.GetString(EXCEED_MAX_LENGTH_TIP, Consts.CHAT_MESSAGE_MAX_LENGTH));
            }
            else if (Singleton<SensitiveWordMgr>.Instance.ContainsSensitiveWord(message))
            {
                AlertBox.Show(CONTAIN_SENSITIVE_WORD_TIP);
            }
            else
            {
                // The line is shown before sending; no response type is passed to Send, so nothing
                // here waits for a reply.
                this.AddNewMessage(message, true);
                this.ReRange();

                CFriendMessage msg = new CFriendMessage();
                msg.content = message;
                msg.roleId = this.friendInfoParam.roleId;
                OnlineMgr.Ins.Send(msg, null);

                this.input.value = string.Empty;
                View.SetLabelText(this.txt_message, string.Empty);

                // FriendMgr listens for this and appends the line with me = true to its cached
                // conversation, if one exists.
                if (FriendEvent.onSendMessage != null)
                {
                    FriendEvent.onSendMessage(friendInfoParam.roleId, message);
                }
            }
        }
    }

    /// <summary>
    /// Lays out the cells again and passes the cell count to MoveTo; returning early on an empty
    /// list keeps MoveTo from being called with zero.
    /// </summary>
    private void ReRange()
    {
        this.uiScrollPanel.ReRange();            
        int count = this.uiScrollPanel.ListCell.Count;
        if (count == 0)
        {
            return;
        }

        this.uiScrollPanel.MoveTo(count);
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }
    #endregion

    #region properties

    /// <summary>
    /// Finds each control by its path under this transform; a missing path makes .gameObject throw,
    /// so renaming a child in the prefab must be matched here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.txt_name = base.transform.Find("basic_info/name/txt_name").gameObject;
        this.btn_send = base.transform.Find("btn_send").gameObject;
        this.m_input = base.transform.Find("m_input").gameObject;
        this.txt_message = base.transform.Find("m_input/txt_message").gameObject;
        this.btn_back = base.transform.Find("pre/btn_back").gameObject;
        this.scp_chat = base.transform.Find("scp_chat").gameObject;
        this.m_cell = View.AddComponentIfNotExist<GChat>(base.transform.Find("scp_chat/panel/m_cell").gameObject);

        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
