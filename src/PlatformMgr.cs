using UnityEngine;
using Share;
using auth.msg.client;

/// <summary>
/// Front of the platform SDK. On Android every call goes to AndroidSDKInterface; anywhere else the
/// game runs on the test platform, whose sign-in screen is PlatformLoginPanel (account and
/// password, checked by AuthMgr) and which has no toolbar, user center, statistics or payment.
/// Nothing here ever reports a purchase as paid: payment is done by the platform and confirmed by
/// the game server.
/// </summary>
public class PlatformMgr : Singleton<PlatformMgr>
{
    bool mInited = false;
    bool mExited = false;

    /// <summary>
    /// True everywhere but on Android, where the platform SDK is present.
    /// </summary>
    public bool IsTest
    {
        get
        {
            return Application.platform != RuntimePlatform.Android;
        }
    }

    /// <summary>
    /// The platform id sent with the sign-in request (PlatformIds).
    /// </summary>
    public int PlatformId
    {
        get
        {
            return IsTest ? PlatformIds.TEST : PlatformIds.ANDROID_FORMAL;
        }
    }

    /// <summary>
    /// What the platform's sign-in produced, sent as is to the sign-in server by AuthMgr. On the
    /// test platform it holds the account then the password, as strings.
    /// </summary>
    public Octets LoginData { get; private set; }

    /// <summary>
    /// Must run before any other call; on Android it binds the SDK's activity.
    /// </summary>
    public void Init()
    {
        if (mInited)
        {
            return;
        }
        mInited = true;
        mExited = false;
        LoginData = new Octets();
        if (!IsTest)
        {
            Singleton<AndroidSDKInterface>.Instance.Init();
        }
    }

    /// <summary>
    /// The test platform is always ready; the SDK says so itself once it has initialised.
    /// </summary>
    public bool IsReady()
    {
        if (IsTest)
        {
            return true;
        }
        return Singleton<AndroidSDKInterface>.Instance.IsReady();
    }

    public void SetLoginData(Octets data)
    {
        LoginData = data;
    }

    /// <summary>
    /// Opens the platform's sign-in: the account and password panel on the test platform, the
    /// SDK's own screen on Android.
    /// </summary>
    public void ShowLoginPanel()
    {
        if (IsTest)
        {
            ViewManager.GetInstance().ShowModalView<PlatformLoginPanel>();
        }
        else
        {
            Singleton<AndroidSDKInterface>.Instance.Login();
        }
    }

    /// <summary>
    /// The test platform has no user center; its account switch is the sign-in panel, which
    /// LoginPanel opens itself.
    /// </summary>
    public void ShowUserCenter()
    {
        if (IsTest)
        {
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.ShowUserCenter();
    }

    /// <summary>
    /// Drops the sign-in, so the next login asks for an account again.
    /// </summary>
    public void Logout()
    {
        AuthMgr.Ins.CancelAuth();
        LoginData = new Octets();
        if (!IsTest)
        {
            Singleton<AndroidSDKInterface>.Instance.Logout();
        }
    }

    public void ShowPlatformToolbar()
    {
        if (IsTest)
        {
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.ShowPlatformToolbar();
    }

    public void HidePlatformToolbar()
    {
        if (IsTest)
        {
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.HidePlatformToolbar();
    }

    /// <summary>
    /// Called every frame: the back key goes to the SDK, which shows its own exit page. The test
    /// platform has no such page and ignores the key.
    /// </summary>
    public void ClickBack()
    {
        if (IsTest || mExited)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Singleton<AndroidSDKInterface>.Instance.ClickBack();
        }
    }

    /// <summary>
    /// The game is quitting: the SDK's floating toolbar is taken down and no further call reaches
    /// the SDK.
    /// </summary>
    public void Exit()
    {
        if (mExited)
        {
            return;
        }
        mExited = true;
        if (!IsTest)
        {
            Singleton<AndroidSDKInterface>.Instance.HidePlatformToolbar();
        }
    }

    /// <summary>
    /// Statistics: a new role was made for this user.
    /// </summary>
    public void OnRegisterSuccess(string userId)
    {
        if (IsTest)
        {
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.OnRegisterSuccess(userId);
    }

    /// <summary>
    /// Statistics: the user has logged into the game server.
    /// </summary>
    public void OnLoginSuccess(string userId)
    {
        if (IsTest)
        {
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.OnLoginSuccess(userId);
    }

    /// <summary>
    /// Opens the platform's payment for one shop item; the amount is in fen. The result is never
    /// known here: the platform tells the game server, and the server sends the bought item. The
    /// test platform has no payment, so nothing is bought.
    /// </summary>
    public void ShowPayView(string productDesc, int moneyInFen, int productId, string serverId)
    {
        if (IsTest)
        {
            Debug.Log("[platform]test platform has no payment: " + productDesc + " (" + moneyInFen + " fen) is not bought");
            return;
        }
        Singleton<AndroidSDKInterface>.Instance.ShowPayView(productDesc, moneyInFen, productId, serverId);
    }

    /// <summary>
    /// Called when the game server has delivered a real-money item. The order is only logged: the
    /// client reports no payment to anyone, the server alone confirms it.
    /// </summary>
    public void OnPaySuccess(string userId, string orderId, int fen, string currency)
    {
        Debug.Log("[platform]server delivered order " + orderId + " of user " + userId + ": " + fen + " fen " + currency);
    }
}
