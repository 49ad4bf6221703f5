/*
 * Drives the login screen through one of two paths chosen by the onShow parameter: a version check
 * whose results arrive as LoginEvent callbacks, or an immediate fill of the server list followed
 * by showing the main controls. On the update path, OnUpdateReady asks the user, OnUpdate starts
 * the download and enables the throttled progress polling in Update, and OnUpdateFinished ends it.
 * The main panel appears only once both the client update and the server list update have set
 * their flags, in whichever order they arrive. Handlers are subscribed to LoginEvent in onShow and
 * unsubscribed in onHide. Picking a different server saves it through ServerMgr and closes the
 * OnlineMgr connection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoginPanel : View
{
    #region Const Values
    const int TXT_TUIJIAN = 311;
    const int TXT_PUTONG = 312;
    const int TXT_FANMANG = 313;
    const int TXT_HUOBAO = 314;
    const int TXT_WEIHU = 315;
    const int TXT_XINFU = 322;
    const int TXT_GETTING_VERSION = 331;
    const int TXT_LOGINNING = 332;
    const int TXT_UPDATE_FAILED = 837;
    const int TXT_UPDATE_TIP = 832;
    const int TXT_VERSION = 833;

    const int TXT_DOWNLOADED = 327;

    const int TXT_NEED_INSTALL_NEW_CLIENT = 843;

    /// <summary>
    /// Minimum seconds between progress refreshes. Update skips frames until this much time has
    /// passed, so each speed figure is averaged over at least half a second.
    /// </summary>
    const float UPDATE_TIME_INTERVAL = 0.5f;
    #endregion

    #region Private Members
    /// <summary>
    /// Id of the server shown as current. OnClickServerCell compares against it, so picking the
    /// same server again changes nothing.
    /// </summary>
    int mCurServerId;
    /// <summary>
    /// This flag and the next are set by the two completion handlers. Whichever handler runs second
    /// finds the other flag already true and calls updateWorkFinished. Both are cleared in onShow.
    /// </summary>
    bool mUpdateFinished;
    bool mUpdateServerListFinished;
    /// <summary>
    /// Time and byte count at the last progress refresh. fillUpdateProgress uses them as the
    /// baseline for the download speed.
    /// </summary>
    float mLastTime;
    int mLastDownloadedBytes;
    /// <summary>
    /// Total update size as text, computed once in OnUpdate so that each refresh can show
    /// "done/total".
    /// </summary>
    string mTotalDownloadedDesc = string.Empty;
    /// <summary>
    /// True from OnUpdate until the update finishes or fails, and gates the polling in Update.
    /// </summary>
    bool mUpdating = false;
    #endregion

    #region Unity frame callbacks
    /// <summary>
    /// Polls LoginMgr at most once every UPDATE_TIME_INTERVAL seconds while an update runs.
    /// Downloaded bytes are the progress fraction times UpdateBytes, truncated to int; for example,
    /// 0.25 of 4,000,000 gives 1,000,000.
    /// </summary>
    void Update()
    {
        if (!mUpdating)
            return;
        float curTime = Time.time;
        float deltaTime = curTime - mLastTime;
        if (deltaTime < UPDATE_TIME_INTERVAL)
            return;
        int downloadedBytes = (int)(Singleton<LoginMgr>.Instance.GetUpdateProgress() * Singleton<LoginMgr>.Instance.UpdateBytes);
        fillUpdateProgress(downloadedBytes, deltaTime);
        // The baseline advances only after a refresh, so the next delta covers the whole elapsed
        // interval, not just one frame.
        mLastTime = curTime;
        mLastDownloadedBytes = downloadedBytes;
    }

    /// <summary>
    /// Refreshes the speed, the downloaded/total text, the percentage and the bar. Speed is the
    /// byte delta over deltaTime in KB per second, switched to MB above 1024. For example,
    /// 1,048,576 more bytes in 0.5 s gives 2048 KB/s, which is shown as 2.00m/s.
    /// </summary>
    void fillUpdateProgress(int downloadedBytes, float deltaTime)
    {
        int deltaBytes = downloadedBytes - mLastDownloadedBytes;
        //k/s
        float speed = deltaBytes / deltaTime / 1024;
        string speedDesc = string.Empty;
        if (speed > 1024)
        {
            speed /= 1024;
            speedDesc = speed.ToString("0.00") + "m/s";
        }
        else
        {
            speedDesc = speed.ToString("0.00") + "k/s";
        }
        View.SetLabelText(txt_speed, speedDesc);

        string downloadDesc = getBytesDesc(downloadedBytes);
        View.SetLabelText(txt_downloaded, Utils.GetString(TXT_DOWNLOADED, downloadDesc + "/" + mTotalDownloadedDesc));
        // The fraction of the total downloaded drives both the percentage label and the bar; for
        // example, 1,000,000 of 4,000,000 gives 25.00%.
        float progress = (float)downloadedBytes / (float)Singleton<LoginMgr>.Instance.UpdateBytes;
        View.SetLabelText(txt_progress, (progress * 100).ToString("0.00") + "%");
        View.SetProgressBar(pgsb_progress, progress);
    }

    /// <summary>
    /// Formats a byte count in KB with two decimals, switching to MB once it passes 1024 KB. For
    /// example, 512,000 bytes gives 500.00k, while 3,145,728 bytes is 3072 KB and gives 3.00m.
    /// </summary>
    string getBytesDesc(int bytes)
    {
        string desc = string.Empty;
        float size = bytes / 1024f;
        if (size > 1024)
        {
            size /= 1024;
            desc = size.ToString("0.00") + "m";
        }
        else
        {
            desc = size.ToString("0.00") + "k";
        }
        return desc;
    }
    #endregion

    #region UI Event Handlers
    /// <summary>
    /// Login depends on preloading. A click before Main reports IsPreloaded only starts the
    /// preload, and the OnlineMgr login happens on a later click.
    /// </summary>
    void OnClickLogin(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayBattlePrepare();
        if (!Main.Ins.IsPreloaded)
        {
            Main.Ins.Preload();
        }
        else
        {
            OnlineMgr.Ins.DoLogin();
        }
    }
    /// <summary>
    /// In test mode this hides the main panel and opens PlatformLoginPanel as a modal;
    /// OnPlatformLoginPanelHide shows the main panel again when that dialog hides. Otherwise the
    /// platform's own user centre is opened.
    /// </summary>
    void OnClickAccountManage(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (Singleton<PlatformMgr>.Instance.IsTest)
        {
            m_main_info.SetActive(false);
            ViewManager.GetInstance().ShowModalView<PlatformLoginPanel>();
        }
        else
        {
            Singleton<PlatformMgr>.Instance.ShowUserCenter();
        }
    }
    /// <summary>
    /// Fades the main panel out and places the server list one screen width to the left, then
    /// springs it to the centre.
    /// </summary>
    void OnSelectServer(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        TweenAlphaEx.Begin(m_main_info, 0.2f, 1f, 0f);
        m_server_list.transform.localPosition = new Vector3(-Screen.width, 0, 0);
        m_server_list.SetActive(true);
        SpringPosition.Begin(m_server_list, Vector3.zero, 15);
    }
    /// <summary>
    /// Leaves the server list without picking a server and fades the main panel back in. The
    /// OnlineMgr connection is still closed here.
    /// </summary>
    void OnClickSelectedServer(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        TweenAlphaEx.Begin(m_main_info, 0f, 1f, 1f);
        m_server_list.SetActive(false);
        OnlineMgr.Ins.Close();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Wires the button clicks, using the references that Awake looks up.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_login).onClick = OnClickLogin;
        UIEventListener.Get(btn_account_manage).onClick = OnClickAccountManage;
        UIEventListener.Get(m_select_server).onClick = OnSelectServer;
        UIEventListener.Get(m_selectedServer).onClick = OnClickSelectedServer;
        UIEventListener.Get(btn_logout).onClick = OnClickLogout;
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// param is unboxed as a bool: true runs the version check, and false goes straight to the
    /// server list and main panel. Every sub-panel starts hidden and both completion flags are
    /// cleared, so each show starts fresh.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        btn_account_manage.SetActive(true);
        btn_logout.SetActive(false);
        btn_account_manage.SetActive(true);
        btn_logout.SetActive(false);
        LoginEvent.OnUpdateReady += OnUpdateReady;
        LoginEvent.OnUpdateFinished += OnUpdateFinished;
        LoginEvent.OnServerListUpdateFinished += OnServerListUpdateFinished;
        LoginEvent.OnUpdateFailed += OnUpdateFailed;
        LoginEvent.OnNeedInstallNewClient += OnNeedInstallNewClient;
        // Restores the main panel when the account dialog hides. This is paired with
        // RemoveOnHideEvent in onHide.
        ViewManager.GetInstance().AddOnHideEvent<PlatformLoginPanel>(OnPlatformLoginPanelHide);
        m_server_list.SetActive(false);
        m_main_info.SetActive(false);
        m_update.SetActive(false);
        m_msgbox.SetActive(false);
        mUpdateFinished = false;
        mUpdateServerListFinished = false;
        m_moving_warrior.transform.localPosition = new Vector3(-400, 0, 0);
        OnlineMgr.Ins.Close();

        if ((bool)param)
        {
            View.SetLabelText(txt_waiting, Utils.GetString(TXT_GETTING_VERSION));
            m_waiting.SetActive(true);
            // The version check runs as a coroutine on this panel and reports back through the
            // LoginEvent handlers subscribed above. onHide stops it.
            StartCoroutine(Singleton<LoginMgr>.Instance.VerifyVersionNew());
        }
        else
        {
            Singleton<PlatformMgr>.Instance.ShowPlatformToolbar();
            mCurServerId = Singleton<ServerMgr>.Instance.GetCurrentServerId();
            fillServerList();
            updateCurrentServer();
            updateWorkFinished();
        }
    }
    /// <summary>
    /// Removes every subscription added in onShow, so repeated shows do not register the handlers
    /// twice. StopAllCoroutines also ends the version check and any popup animation still running.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        LoginEvent.OnUpdateReady -= OnUpdateReady;
        LoginEvent.OnUpdateFinished -= OnUpdateFinished;
        LoginEvent.OnServerListUpdateFinished -= OnServerListUpdateFinished;
        LoginEvent.OnUpdateFailed -= OnUpdateFailed;
        LoginEvent.OnNeedInstallNewClient -= OnNeedInstallNewClient;
        StopAllCoroutines();
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(PlatformLoginPanel), OnPlatformLoginPanelHide);
    }

    /// <summary>
    /// Rebuilds the scroll list from ServerMgr with one cell per ServerCfg, coloured by status.
    /// Each cell carries its server id so that OnClickServerCell can read it back. ReRange lays the
    /// cells out after all of them are added.
    /// </summary>
    private void fillServerList()
    {
        UIScrollPanel scrollPanel = scp_server_list.GetComponent<UIScrollPanel>();
        scrollPanel.Clear();
        List<ServerCfg> servers = Singleton<ServerMgr>.Instance.GetServerList();
        foreach (ServerCfg serverCfg in servers)
        {
            GameObject go = scrollPanel.MakeCell();
            scrollPanel.AddLast(go);
            GServerCell serverCell = go.GetComponent<GServerCell>();
            Color statusColor = getStatusColor(serverCfg.status);
            View.SetLabelText(serverCell.txt_server_name, serverCfg.name, statusColor);
            View.SetLabelText(serverCell.txt_server_status, getStatusString(serverCfg.status), statusColor);
            UIContext.Attach(go, serverCfg.id);
            UIEventListener.Get(go).onClick = OnClickServerCell;
        }
        scrollPanel.ReRange();
    }

    /// <summary>
    /// Maps status codes 0 to 5 to localized labels; any other code gives an empty label.
    /// </summary>
    private string getStatusString(int status)
    {
        switch (status)
        {
            case 0: return Utils.GetString(TXT_TUIJIAN);
            case 1: return Utils.GetString(TXT_PUTONG);
            case 2: return Utils.GetString(TXT_FANMANG);
            case 3: return Utils.GetString(TXT_HUOBAO);
            case 4: return Utils.GetString(TXT_WEIHU);
            case 5: return Utils.GetString(TXT_XINFU);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same codes as getStatusString. Unknown codes fall back to grey, the same colour as
    /// code 4.
    /// </summary>
    private Color getStatusColor(int status)
    {
        switch (status)
        {
            case 0: return new Color(0.2f, 0.8f, 0.2f);
            case 1: return Color.white;
            case 2: return new Color(0.8f, 0.8f, 0.2f);
            case 3: return new Color(0.8f, 0.2f, 0.2f);
            case 4: return Color.grey;
            case 5: return Color.green;
            default:
                return Color.grey;
        }
    }

    void OnPlatformLoginPanelHide(System.Type type)
    {
        m_main_info.SetActive(true);
    }

    #region View Initialization
    /// <summary>
    /// Closes the list. Only when a different server was picked does it save the id, refresh the
    /// labels and close the OnlineMgr connection; picking the current server leaves the connection
    /// open.
    /// </summary>
    void OnClickServerCell(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        TweenAlphaEx.Begin(m_main_info, 0f, 1f, 1f);
        m_server_list.SetActive(false);

        int serverId = UIContext.Get<int>(go);
        if (mCurServerId != serverId)
        {
            mCurServerId = serverId;
            Singleton<ServerMgr>.Instance.SaveServerId(mCurServerId);
            updateCurrentServer();
            OnlineMgr.Ins.Close();
        }

    }

    /// <summary>
    /// Writes the current server's name and status, joined by two spaces, to the main panel label,
    /// and writes them separately to the two labels above the list, all in the status colour.
    /// </summary>
    void updateCurrentServer()
    {
        ServerCfg serverCfg = Singleton<ServerMgr>.Instance.GetServerCfg(mCurServerId);
        Color statusColor = getStatusColor(serverCfg.status);
        string serverName = serverCfg.name;
        string serverStatus = getStatusString(serverCfg.status);
        string curServerDesc = serverName + "  " + serverStatus;
        View.SetLabelText(txt_current_server_name, curServerDesc, statusColor);
        View.SetLabelText(txt_lately_server_name, serverName, statusColor);
        View.SetLabelText(txt_lately_server_status, serverStatus, statusColor);
    }

    /// <summary>
    /// Hides the waiting indicator. If LoginMgr reports an update, the user is asked with the size
    /// in MB; for example, 5,242,880 bytes shows as 5.00. Confirming starts the update and
    /// cancelling quits.
    /// </summary>
    void OnUpdateReady()
    {
        m_waiting.SetActive(false);
        if (Singleton<LoginMgr>.Instance.NeedUpdate())
        {
            string tip = Utils.GetString(TXT_UPDATE_TIP, (Singleton<LoginMgr>.Instance.UpdateBytes / 1024.0f / 1024.0f).ToString("0.00"));
            MessageBox.Show(tip, OnUpdate, OnQuit);
        }
    }

    /// <summary>
    /// Resets the speed baseline, caches the total size text and draws a 0% state before LoginMgr
    /// starts the update. The deltaTime of 1 keeps that first speed calculation from dividing by
    /// zero.
    /// </summary>
    void OnUpdate()
    {
        m_msgbox.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_msgbox));
        mUpdating = true;
        mLastTime = Time.time;
        mLastDownloadedBytes = 0;
        mTotalDownloadedDesc = getBytesDesc(Singleton<LoginMgr>.Instance.UpdateBytes);
        fillUpdateProgress(0, 1f);
        Singleton<LoginMgr>.Instance.StartUpdate();
        m_update.SetActive(true);
    }

    void OnQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Stops the progress polling. The main panel appears only if the server list has already
    /// arrived.
    /// </summary>
    void OnUpdateFinished()
    {
        mUpdating = false;
        mUpdateFinished = true;
        if (mUpdateServerListFinished)
        {
            updateWorkFinished();
        }
    }

    /// <summary>
    /// Re-reads the current server id and rebuilds the list from the fresh data. It then completes
    /// the screen if the client update is already done.
    /// </summary>
    void OnServerListUpdateFinished()
    {
        mCurServerId = Singleton<ServerMgr>.Instance.GetCurrentServerId();
        fillServerList();
        updateCurrentServer();
        mUpdateServerListFinished = true;
        if (mUpdateFinished)
        {
            updateWorkFinished();
        }
    }

    /// <summary>
    /// Final state of the screen: the version label is filled, the main panel is shown and every
    /// other sub-panel is hidden.
    /// </summary>
    void updateWorkFinished()
    {
        m_waiting.SetActive(false);
        View.SetLabelText(txt_version, Utils.GetString(TXT_VERSION, Singleton<LoginMgr>.Instance.ClientVersion));
        m_server_list.SetActive(false);
        m_main_info.SetActive(true);
        m_update.SetActive(false);
        m_msgbox.SetActive(false);
    }

    /// <summary>
    /// Shows a message box whose OK button quits the application, and stops the progress polling.
    /// </summary>
    private void OnUpdateFailed()
    {
        View.SetLabelText(txt_msg, Utils.GetString(TXT_UPDATE_FAILED));
        m_msgbox.transform.localScale = Vector3.one;
        UIEventListener.Get(btn_ok).onClick = OnClickQuit;
        StartCoroutine(Utils.ShowPopupWindow(m_msgbox));
        mUpdating = false;
    }

    private void OnClickQuit(GameObject go)
    {
        OnQuit();
    }

    /// <summary>
    /// Shows the same quit-only message box with the client version in the text. The mUpdating flag
    /// is left unchanged.
    /// </summary>
    private void OnNeedInstallNewClient()
    {
        View.SetLabelText(txt_msg, Utils.GetString(TXT_NEED_INSTALL_NEW_CLIENT, Singleton<LoginMgr>.Instance.ClientVersion));
        m_msgbox.transform.localScale = Vector3.one;
        UIEventListener.Get(btn_ok).onClick = OnClickQuit;
        StartCoroutine(Utils.ShowPopupWindow(m_msgbox));
    }

    private void OnClickLogout(GameObject go)
    {
        Singleton<PlatformMgr>.Instance.Logout();
    }

    /// <summary>
    /// Looks up each child by a fixed path under "center". Transform.Find returns null for a
    /// missing path, so renaming a node in the prefab makes the .gameObject access throw here. The
    /// view is registered with ViewManager last.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_moving_warrior = transform.Find("center/m_moving_warrior").gameObject;
        m_server_list = transform.Find("center/m_server_list").gameObject;
        scp_server_list = transform.Find("center/m_server_list/server_list/scp_server_list").gameObject;
        // Ensures the template cell carries a GServerCell component, which fillServerList reads
        // from every cell it makes.
        m_cell = View.AddComponentIfNotExist<GServerCell>(transform.Find("center/m_server_list/server_list/scp_server_list/panel/m_cell").gameObject);
        m_selectedServer = transform.Find("center/m_server_list/pre/m_selectedServer").gameObject;
        txt_lately_server_name = transform.Find("center/m_server_list/pre/txt_lately_server_name").gameObject;
        txt_lately_server_status = transform.Find("center/m_server_list/pre/txt_lately_server_status").gameObject;
        m_main_info = transform.Find("center/m_main_info").gameObject;
        btn_account_manage = transform.Find("center/m_main_info/btn_account_manage").gameObject;
        btn_login = transform.Find("center/m_main_info/btn_login").gameObject;
        m_select_server = transform.Find("center/m_main_info/m_select_server").gameObject;
        txt_current_server_name = transform.Find("center/m_main_info/m_select_server/txt_current_server_name").gameObject;
        txt_version = transform.Find("center/m_main_info/txt_version").gameObject;
        btn_logout = transform.Find("center/m_main_info/btn_logout").gameObject;
        m_update = transform.Find("center/m_update").gameObject;
        pgsb_progress = transform.Find("center/m_update/pgsb_progress").gameObject;
        txt_progress = transform.Find("center/m_update/txt_progress").gameObject;
        txt_speed = transform.Find("center/m_update/txt_speed").gameObject;
        txt_downloaded = transform.Find("center/m_update/txt_downloaded").gameObject;
        m_msgbox = transform.Find("center/msgbox/m_msgbox").gameObject;
        btn_ok = transform.Find("center/msgbox/m_msgbox/btn_ok").gameObject;
        txt_msg = transform.Find("center/msgbox/m_msgbox/info/txt_msg").gameObject;
        m_mask = transform.Find("center/msgbox/m_mask").gameObject;
        m_waiting = transform.Find("center/m_waiting").gameObject;
        txt_waiting = transform.Find("center/m_waiting/txt_waiting").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion
    #endregion

    #region Private Attributes
    GameObject m_moving_warrior;
    GameObject m_server_list;
    GameObject scp_server_list;
    GServerCell m_cell;
    GameObject m_selectedServer;
    GameObject txt_lately_server_name;
    GameObject txt_lately_server_status;
    GameObject m_main_info;
    GameObject btn_account_manage;
    GameObject btn_login;
    GameObject m_select_server;
    GameObject txt_current_server_name;
    GameObject txt_version;
    GameObject btn_logout;
    GameObject m_update;
    GameObject pgsb_progress;
    GameObject txt_progress;
    GameObject txt_speed;
    GameObject txt_downloaded;
    GameObject m_msgbox;
    GameObject btn_ok;
    GameObject txt_msg;
    GameObject m_mask;
    GameObject m_waiting;
    GameObject txt_waiting;
    #endregion
}
