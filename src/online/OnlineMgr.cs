/*
 * Runs the client's link to the game server: it connects, binds the session to the chosen server
 * id, logs in or logs back in, and hands incoming messages to their handlers. The network side
 * calls dispatchMessage, which only queues messages. Update, on the main thread, drains the queued
 * callbacks and messages, calls each message's handle, then checks the awaited reply, the
 * keepalive and the connect timeout. onlineStatus moves from Idle to Connecting, then Logining or
 * Relogining (Creating when a role must be made), then Online, and back to Idle on disconnect or
 * logout. Call Init once: it adds handlers with +=, so every call adds another subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using Share;
using online.msg;
using online;
using gate.msg.client;

public sealed class OnlineMgr : Manager {

	/// <summary>
	/// Connect is accepted only in Idle; Creating is set when SLogin reports code 1.
	/// </summary>
	public enum OnlineStatus{
		Idle,
		Connecting,
		Creating,
		Logining,
		Relogining,
		Online,
	}

	public static OnlineMgr Ins = new OnlineMgr();

	private OnlineMgr() : base() {
		// Registers every message instance in AllMsgs.All with the base Manager through
		// addMessageType.
		foreach (Message msg in AllMsgs.All) {
			addMessageType(msg);
		}
	}

	public void Init() {
		IsNewUser = false;
		// Cached so dispatchMessage can compare int type ids when it spots keepalives.
		keepAliveMsgId = (new KeepAlive()).getType();
		SLogin.handler += onSLogin;
		SCreateRole.handler += onSCreateRole;
		SLoginRole.handler += onSLoginRole;
		SLoginFinished.handler += onLoginFinished;
		SDayChanged.handler += OnSDayChanged;
		SBackToLogin.handler += OnSBackToLogin;
		SReLoginFailed.handler += OnReloginFailed;
		SReLoginFinished.handler += onReLoginFinished;
	}

	/// <summary>
	/// With a wait that starts at 100s, the spinner shows from 100.1s and the wait is given up at
	/// 112.1s (see CheckWaitingMessage).
	/// </summary>
	const float WaittingDelayTime = 0.1f; // 防止一闪而过。超出该时间才显示转圈圈界面.
	const float CloseWaittingDelayTime = 12f; // 等待返回消息最长时间.
	const float TimeoutTime = 12f;
	
	/// <summary>
	/// Debug builds log each send and receive except keepalives, and skip the keepalive check
	/// entirely.
	/// </summary>
	readonly bool isDebug = Debug.isDebugBuild;
	
	OnlineStatus onlineStatus = OnlineStatus.Idle;
	bool hasLogined = false;
	/// <summary>
	/// Zero means no pending check; Connect arms it 12s ahead and CheckTimeout fires once, then
	/// sets it back to 0.
	/// </summary>
	float timeoutTime = 0f;

	string serverHost = null;
	int serverPort = 0;

	Session session;
    
	// 回调队列, 在主线程中回调
	BetterList<Utils.VoidDelegate> funcs = new BetterList<Utils.VoidDelegate>();

	readonly MessageQueue<Message> queue = new MessageQueue<Message>();
	
	// 等待返回某个类型的协议.
	public Coroutine WaitMessage(Type msgType) {
		return Utils.StartConroutine(DoWaitingMessage(msgType));
	}
	
	private IEnumerator DoWaitingMessage(Type type) {
		while (waittingMsgType == type) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Only stores the address; DoConnect and Send's reconnect path use it later.
	/// </summary>
	public void SetServer (string host, int port)
	{
		this.serverHost = host;
		this.serverPort = port;
	}
	
	/// <summary>
	/// step 1:连接服务器
	/// </summary>
	public void Connect (string host, int port) {
		if (onlineStatus != OnlineStatus.Idle) {
			Debug.LogError("[online]cannot connect on status "+onlineStatus);
			return;
		}
		serverHost = host;
		serverPort = port;
		
		onlineStatus = OnlineStatus.Connecting;
		timeoutTime = (RealTime.time + TimeoutTime);
		session = null;
		string _func = "[online]connect:server="+serverHost+",port="+serverPort;
		Debug.LogError(_func);
		
		CreateClientSession(host, port);
		ViewManager.GetInstance().ShowView<WaittingPanel>(-1);
	}

	/// <summary>
	/// Reconnects to the last stored address, and does nothing if no address was ever set.
	/// </summary>
	public void DoConnect()
	{
		if (string.IsNullOrEmpty(serverHost)){
			return;
		}
		Connect(serverHost, serverPort);
	}

	// step 0: 请求账号验证
	public void DoLogin(){
        int serverId = Singleton<ServerMgr>.Instance.GetCurrentServerId();
        ServerCfg serverCfg = Singleton<ServerMgr>.Instance.GetServerCfg(serverId);
        SetServer(serverCfg.host, serverCfg.port);
		Debug.LogError("Login "+serverCfg.host+" port:"+serverCfg.port);
		if(AuthMgr.Ins.IsAuth){
	        Connect(serverCfg.host, serverCfg.port);
		}else{
			AuthMgr.Ins.AutoLoginOnAuthed = true;
			Singleton<PlatformMgr>.Instance.ShowLoginPanel();
		}
	}
	
	/// <summary>
	/// Resets to a fresh state: hasLogined becomes false, so the next session sends CLogin instead
	/// of CRelogin, and the wait tracking and stored resend message are cleared. Exceptions from
	/// OnCloseSession listeners are logged, not thrown.
	/// </summary>
	public void DoLogout(){
		UnityEngine.Debug.LogError("[online]DoLogout");
		AuthMgr.Ins.CancelAuth();
		
		if(ViewManager.GetInstance().IsShow<WaittingPanel>()){
			ViewManager.GetInstance().HideView<WaittingPanel>();
		}
		hasLogined = false;
        mReconnectNum = 0;
		if(OnlineEvent.OnCloseSession != null){
			try{
				OnlineEvent.OnCloseSession();
			}catch(Exception e){
				Debug.LogException(e);
			}
		}
		ViewManager.GetInstance().DestroyAll();
		Singleton<AudioMgr>.Instance.StopMainMusic();
		ViewManager.GetInstance().ShowView<LoginPanel>(-1, false);
		Singleton<AudioMgr>.Instance.PlayLoginMusic();
		Close();
		onlineStatus = OnlineStatus.Idle;
		waitStartTime = 0f;
		waittingMsgType = null;
		lastSendMsg = null;
	}

	public void Send(Message msg, Type waittingMsg = null) {
		Send (msg, true, waittingMsg);
	}

	/// <summary>
	/// With a session, the message is sent and, if a reply type is given, the wait clock starts.
	/// Without a session, only a message that awaits a reply is kept, as lastSendMsg, and a
	/// reconnect starts if the status is Idle; that message is resent after SReLoginFinished or, on
	/// code 1 with CreateRolePanel showing, after SLogin.
	/// </summary>
	public void Send(Message msg, bool delayWaitting, Type waittingMsg = null) {
		if (waittingMsg != null) { 
			// Set even when there is no session, so the later resend can pass the same reply type
			// again.
			waittingMsgType = waittingMsg;
		}

		if (session != null) { // SendMsg
			if (isDebug && msg.GetType() != typeof(KeepAlive)) {
				Debug.Log("[online]send " + msg.GetType().Name);
			}
			session.Send(msg);
			
			// 开始等回包
			if (waittingMsg != null){
				waitStartTime = Time.realtimeSinceStartup;
				if (!delayWaitting) {
					// Moving the start back by the delay makes the spinner show at the first check
					// instead of after 0.1s.
					waitStartTime -= WaittingDelayTime;
				}
			}
        } else if (waittingMsg != null){ // ReLogin and exec after login.
			lastSendMsg = msg;
            if (onlineStatus == OnlineStatus.Idle) {
                // Counts reconnects started by Send; HandleDisconnect shows ReconnectPanel only
                // when this is at least 1 after a login.
                ++mReconnectNum;
            	DoConnect();
            }
        }
	}
	
	public void Close() {
		if (session != null) {
			session.Close();
		}
	}
	
	// 在MainLoop中执行
	public void Update() {
		// 处理回调队列
		if (funcs.size > 0) {
			lock (funcs) {
				// imax is taken before the loop, so the callbacks run are those listed when the
				// loop started.
				for (int i = 0, imax = funcs.size; i < imax; i++) {
					Utils.VoidDelegate func = funcs[i];
					try{
						func();
					}catch(Exception e){
						Debug.LogException(e);
					}
				}
				funcs.Clear();
			}
		}
		
		// 处理协议队列
		while (true) {
			// Drains every queued message in this frame; Dequeue giving null ends the loop.
			Message msg = queue.Dequeue();
			if (msg == null) {
				break;
			}
			
			// The awaited reply clears the wait and hides the spinner before its handler runs;
			// CheckWaitingMessage then resets waitStartTime.
			if (waittingMsgType == msg.GetType()){
				waittingMsgType = null;
                ViewManager.GetInstance().HideView<WaittingPanel>();
			}
			
			// A throwing handler is logged so the rest of the queue is still handled.
			try {
				msg.handle();
			}catch (Exception e){
				Debug.LogException(e);
			}
		}
		
		CheckWaitingMessage();
		
		// 心跳.
		CheckKeepAlive();
		
		CheckTimeout();
	}
	
	/// <summary>
	/// Sends Bind first, then CLogin for a first login or CRelogin once a login has finished
	/// before, setting the matching status.
	/// </summary>
	protected override void OnAddSession(Session session) {
        this.session = session;
        Bind _msg = new Bind();
        _msg.serverId = Singleton<ServerMgr>.Instance.GetCurrentServerId();
        Send(_msg);
        if (!hasLogined)
        {
            onlineStatus = OnlineStatus.Logining;
            CLogin _msg2 = new CLogin();
            _msg2.userId = AuthMgr.Ins.UserId;
            _msg2.sessionKey = AuthMgr.Ins.SessionKey;
            Send(_msg2);
        }
        else
        {
            onlineStatus = OnlineStatus.Relogining;
            CRelogin _msg2 = new CRelogin();
            _msg2.userId = AuthMgr.Ins.UserId;
            _msg2.sessionKey = AuthMgr.Ins.SessionKey;
            Send(_msg2);
        }
    }
	
	/// <summary>
	/// Closes and forgets the session here, and queues HandleDisconnect so the status and UI
	/// changes run on the main thread in Update.
	/// </summary>
	protected override void OnDelSession(Session session) {
		AddMainThreadFunc(HandleDisconnect);
		if (session != null) {
			session.Close();
			this.session = null;
		}
	}
	
	/// <summary>
	/// Drops any wait and returns to Idle, so Send or DoConnect can connect again.
	/// </summary>
	void HandleDisconnect() {
		UnityEngine.Debug.LogError ("[online]OnDelSession");
		waitStartTime = 0f;
		onlineStatus = OnlineStatus.Idle;
		ViewManager.GetInstance().HideView<WaittingPanel>();
		if (hasLogined && mReconnectNum >= 1) {
			ViewManager.GetInstance().ShowModalView<ReconnectPanel>(-1);
		}
		if (OnlineEvent.OnConnectionLost != null)
		{
			OnlineEvent.OnConnectionLost();
		}
	}
	
	void AddMainThreadFunc(Utils.VoidDelegate func) {
		lock (funcs) {
			funcs.Add(func);
		}
	}
	
	// 当接收到协议的时候调用该函数 (child thread)
	public override void dispatchMessage(Session session, Message msg){
		if (msg.getType() != keepAliveMsgId) {
			if (isDebug) {
				Debug.Log("[online]recv " + msg.GetType().Name);
			}
			queue.Enqueue(msg);
		} else { // 在主线程中设置
			AddMainThreadFunc(delegate(){ lastReceiveTime = Time.realtimeSinceStartup;});
			OnKeepAlive(msg as KeepAlive);
		}
	}
	
	int keepAliveMsgId;
	
	/// <summary>
	/// Updated only by keepalives and by both login-finish handlers; CheckKeepAlive measures its
	/// 60s silence from this.
	/// </summary>
	float lastReceiveTime = 0f;
	/// <summary>
	/// Zero means no reply is awaited.
	/// </summary>
	float waitStartTime = 0f;
	
	Type waittingMsgType = null;
	/// <summary>
	/// Holds a single message; a later unsent message replaces it.
	/// </summary>
	Message lastSendMsg = null;
	
	public bool IsNewUser { get; private set;}
	public string UserId { get; protected set;}

    /// <summary>
    /// Code 1 means a role must be created, code 0 logs into msg.roleId with CLoginRole, and any
    /// other code logs out.
    /// </summary>
    void onSLogin(SLogin msg) {
		UserId = msg.userId;
        if (msg.code == 1) {//1:新建角色
			onlineStatus = OnlineStatus.Creating;
			ViewManager.GetInstance().HideView<WaittingPanel>();
			ViewManager.GetInstance().HideView<LoginPanel>();
            if (!ViewManager.GetInstance().IsShow<CreateRolePanel>()) {
                ViewManager.GetInstance().ShowModalView<OpeningPanel>(-1);
			}else if (lastSendMsg != null) {
				Send (lastSendMsg, waittingMsgType);
				lastSendMsg = null;
			}

			Singleton<PlatformMgr>.Instance.OnRegisterSuccess(UserId);
			Singleton<PlatformMgr>.Instance.OnLoginSuccess(UserId);

        }
        else if (msg.code == 0) {
			Singleton<PlatformMgr>.Instance.OnLoginSuccess(UserId);
			CLoginRole _msg = new CLoginRole();
			_msg.roleId = msg.roleId;
			Send(_msg);
			ViewManager.GetInstance().ShowView<WaittingPanel>(-1);
		}else{
			DoLogout();
			Debug.LogError("[online]login error. code="+msg.code);
		}
	}

    /// <summary>
    /// On success CLoginRole waits for SLoginFinished, so the spinner and the 12.1s give-up apply
    /// to it; an error code is only logged.
    /// </summary>
    void onSCreateRole(SCreateRole msg) {
        if (msg.code != 0) {
			Debug.LogError("[online]create role error. code="+msg.code);
        }else{
        	IsNewUser = true;
			CLoginRole _msg = new CLoginRole();
			_msg.roleId = msg.roleId;
			Send(_msg, typeof(SLoginFinished));
        	ViewManager.GetInstance().Destroy<LoginPanel>();
        }
    }

	void onSLoginRole(SLoginRole msg) {
		ViewManager.GetInstance().Destroy<LoginPanel>();
    }
	
	/// <summary>
	/// From here on hasLogined stays true, so later sessions send CRelogin; setting lastReceiveTime
	/// starts the 60s keepalive window now.
	/// </summary>
	void onLoginFinished(SLoginFinished msg) {
        hasLogined = true;
		onlineStatus = OnlineStatus.Online;
        mReconnectNum = 0;
		// 接收到SLoginFinish，设置为接收到心跳.
        lastReceiveTime = Time.realtimeSinceStartup;

		ViewManager.GetInstance().Destroy<LoadingPanel>();
		ViewManager.GetInstance().Destroy<LoginPanel>();
		ViewManager.GetInstance().Destroy<OpeningPanel>();
		ViewManager.GetInstance().Destroy<CreateRolePanel>();
		ViewManager.GetInstance().HideView<WaittingPanel>();

        if (OnlineEvent.onLoginFinished != null) {
            try {
                OnlineEvent.onLoginFinished();
            }catch(Exception e){
                Debug.LogException(e);
            }
        }
    }

	void OnReloginFailed(SReLoginFailed msg)
	{
        ViewManager.GetInstance().HideView<ReconnectPanel>();
		// Confirming the dialog runs DoLogout; the same prompt appears for a relogin timeout and
		// for SBackToLogin.
		MessageBox.ShowConfirm(Utils.GetString(304), DoLogout);
	}

    void onReLoginFinished(SReLoginFinished msg)
    {
        onlineStatus = OnlineStatus.Online;
        mReconnectNum = 0;
        // 接收到SLoginFinish，设置为接收到心跳.
        lastReceiveTime = Time.realtimeSinceStartup;

        ViewManager.GetInstance().HideView<WaittingPanel>();

		// Resends the message kept while offline, with its awaited reply type.
		if (lastSendMsg != null) {
			Send (lastSendMsg, waittingMsgType);
			lastSendMsg = null;
		}
        if(OnlineEvent.onReloginFinished != null)
        {
            try
            {
                OnlineEvent.onReloginFinished();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    int mReconnectNum = 0;
	/// <summary>
	/// 处理客户端超时，不指等回包超时
	/// </summary>
	void CheckTimeout() {
		if (timeoutTime <= 0 || RealTime.time < timeoutTime) {
			return ;
		}
		timeoutTime = 0;
		if (onlineStatus == OnlineStatus.Connecting || onlineStatus == OnlineStatus.Logining)
		{
			DoLogout();
		}
		else if (onlineStatus == OnlineStatus.Relogining)
		{
            ViewManager.GetInstance().HideView<ReconnectPanel>();
            MessageBox.ShowConfirm(Utils.GetString(304), DoLogout);
        }
	}

    void CheckKeepAlive() {
        if (isDebug) {
            return;
        }
        if (onlineStatus != OnlineStatus.Online) {
            return;
        }
        float t = Time.realtimeSinceStartup - lastReceiveTime;
        // Closes only after 60s without a keepalive, e.g. last at 200s means the close happens at
        // the first Update from 260s.
        if (t < 60f) {
            return;
        }

		UnityEngine.Debug.LogError("[online]check keep alive error, close connection.");
        if (session != null) {
            session.Close();
        }
		//设置离线状态, so，再连接时，就会重登陆
		onlineStatus = OnlineStatus.Idle;
    }
	
	void CheckWaitingMessage() {
		if (waitStartTime <= 0) {
			return;
		}
		// The reply already came, so only the spinner is hidden and the clock reset.
		if (waittingMsgType == null) {
            if (ViewManager.GetInstance().IsShow<WaittingPanel>()) {
                ViewManager.GetInstance().HideView<WaittingPanel>();
			}
            waitStartTime = 0f;
            return;
        }

        float t = (Time.realtimeSinceStartup - waitStartTime);
        if (t >= CloseWaittingDelayTime + WaittingDelayTime) { // 等待无响应.
            if (ViewManager.GetInstance().IsShow<WaittingPanel>()) {
                ViewManager.GetInstance().HideView<WaittingPanel>();
			}
			// Giving up closes the session; OnDelSession then queues HandleDisconnect.
			Close ();
			ViewManager.GetInstance().ShowModalView<ReconnectPanel>(-1);
        }else if (t >= WaittingDelayTime) {
			if (!ViewManager.GetInstance().IsShow<WaittingPanel>()) {
				ViewManager.GetInstance().ShowView<WaittingPanel>(-1);
			}
		}
	}
	
	void OnKeepAlive(KeepAlive msg) {
        if (session != null) {
            // Sent straight on the session from the network thread, not through Send, so it skips
            // the debug log and wait tracking.
            session.Send(new KeepAlive());
        }
    }
	
	void OnSDayChanged(SDayChanged msg) {
		if (OnlineEvent.OnDayChanged != null)
		{
			OnlineEvent.OnDayChanged();
		}
	}
	
	void OnSBackToLogin(SBackToLogin msg) {
        ViewManager.GetInstance().HideView<ReconnectPanel>();
        MessageBox.ShowConfirm(Utils.GetString(304), DoLogout);
	}

}
namespace online{
	public sealed class AllGateClientMsgs {
		public static List<Message> All;
		/// <summary>
		/// The static constructor fills the list once with a single Bind instance.
		/// </summary>
		static AllGateClientMsgs(){
			All = new List<Message>();All.Add(new gate.msg.client.Bind());
		}
	}
}
