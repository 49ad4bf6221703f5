/*
 * Account dialog shown over the login screen. The user enters a name and password and submits with
 * the button or the Enter key. Submitting trims both fields, ignores an empty user name, passes
 * the pair to PlatformMgr as login data, starts AuthMgr and hides the dialog. Clicking the panel
 * background hides it without submitting, and both fields are cleared each time it is shown.
 */
using UnityEngine;
using System;

public class PlatformLoginPanel : View
{
    #region Const Values
    const string DefaultUserName = "";
    const string DefaultPassword = "";
    #endregion

    #region Private Members
    private UIInput mUserName;
    private UIInput mPassword;

    private GameObject btn_ok;
    private GameObject inp_password;
    private GameObject inp_username;
    #endregion


    #region Unity frame callbacks
    void Update()
    {
        // Enter only submits while the dialog is shown.
        if (!IsShow)
            return;

        // Both the main Enter key and the keypad Enter trigger the same path as the OK button,
        // passing no GameObject.
        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            OnClickLogin(null);
        }
    }

    #endregion

    #region UI event handlers
    void OnClickLogin(GameObject go)
    {
        string username = mUserName.value.Trim();
        // The trimmed text is written back so the fields show exactly what gets submitted.
        mUserName.value = username;
        string password = mPassword.value.Trim();
        mPassword.value = password;
        // A blank or whitespace-only user name leaves the dialog open and sends nothing; an empty
        // password is still accepted.
        if(username.Length == 0)
        {
            return;
        }

        Singleton<PlatformMgr>.Instance.SetLoginData(new Share.Octets().push(username).push(password));
        AuthMgr.Ins.Start();

        Hide();
    }

    void OnClickPanel(GameObject go)
    {
        Hide();
    }
    #endregion

    #region Methods
    protected override void onInit()
    {
        // The dialog layer places it above the login panel that opens it.
        layer = LAYER_DIALOG;
        mUserName = inp_username.GetComponent<UIInput>();
        mPassword = inp_password.GetComponent<UIInput>();
        UIEventListener.Get(btn_ok).onClick = OnClickLogin;
        UIEventListener.Get(this.gameObject).onClick = OnClickPanel;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        mUserName.value = string.Empty;
        mPassword.value = string.Empty;
    }

    protected override void onHide(System.Type childView = null)
    {
    }

    #region View Initialization
    protected override void Awake()
    {
        base.Awake();
        btn_ok = transform.Find("btn_ok").gameObject;
        inp_password = transform.Find("password/inp_password").gameObject;
        inp_username = transform.Find("username/inp_username").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion
    #endregion
}
