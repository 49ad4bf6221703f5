/*
 * Alert-layer dialog with two choices. Going back logs out through OnlineMgr, while relogin starts
 * a new connection through OnlineMgr and then destroys this panel. The message text is set once in
 * onInit from a localized string id.
 */
using UnityEngine;

public class ReconnectPanel : View
{
    protected override void onInit()
    {
        layer = LAYER_ALERT;
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_relogin).onClick = OnClickRelogin;
        View.SetLabelText(txt_msg, Utils.GetString(301));
    }

    void OnClickBack(GameObject go)
    {
        // Unlike relogin, this path does not destroy the panel itself.
        OnlineMgr.Ins.DoLogout();
    }

    void OnClickRelogin(GameObject go)
    {
        OnlineMgr.Ins.DoConnect();
        ViewManager.GetInstance().Destroy<ReconnectPanel>();
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
    }


    protected override void onHide(System.Type childView = null)
    {
    }

    #region View Initialization
    GameObject m_main_window;
    GameObject btn_back;
    GameObject btn_relogin;
    GameObject txt_msg;
    protected override void Awake()
    {
        base.Awake();
        m_main_window = this.transform.Find("m_main_window").gameObject;
        btn_back = this.transform.Find("m_main_window/btn_back").gameObject;
        btn_relogin = this.transform.Find("m_main_window/btn_relogin").gameObject;
        txt_msg = this.transform.Find("m_main_window/txt_msg").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
