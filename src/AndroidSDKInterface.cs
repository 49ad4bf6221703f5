/*
 * Forwards account, payment, role-data, overlay and analytics requests from the game to the
 * current Android activity through Unity's Java bridge. Init must run before anything else: it
 * fetches the UnityPlayer class's static currentActivity and keeps it. Every public method then
 * goes through a private helper that calls a Java method of the same name on that object.
 * Arguments are passed in order, and the bool queries return the Java result.
 */
using UnityEngine;

public class AndroidSDKInterface : Singleton<AndroidSDKInterface>
{
    /// <summary>
    /// The Android activity that every call targets; it stays null until Init has run.
    /// </summary>
    private AndroidJavaObject mAndroidJavaObject;

    public void Init()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // From here on, each name passed to the helpers must match a public method on this
        // activity, with parameter types that match the C# arguments.
        mAndroidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// The params array is unpacked into Java arguments in order, so a C# int reaches Java as int
    /// and a string as java.lang.String.
    /// </summary>
    private void call(string methodName, params object[] args)
    {
        mAndroidJavaObject.Call(methodName, args);
    }
            
    private int callReturnInt(string methodName, params object[] args)
    {
        // Reads the Java method's result as a Java int.
        return mAndroidJavaObject.Call<int>(methodName, args);
    }
    
    private bool callReturnBool(string methodName, params object[] args)
    {
        return mAndroidJavaObject.Call<bool>(methodName, args);
    }
    
    private string callReturnString(string methodName, params object[] args)
    {
        return mAndroidJavaObject.Call<string>(methodName, args);
    }
    
    // 登录接口
    public void Login()
    {
        call("Login");
    }
    
    public void Logout()
    {
        call("Logout");
    }
    
    public bool IsLoginned()
    {
        return callReturnBool("IsLoginned");
    }
    
    // 充值接口
    public void ShowPayView(string productDesc, int moneyInFen, int productId, string serverId)
    {
        // The amount is an int in fen, so 600 means 6.00. The Java method must take the arguments
        // in this order: description, amount, product id, server id.
        call("ShowPayView", productDesc, moneyInFen, productId, serverId);
    }
    
    // 用户中心接口
    public void ShowUserCenter()
    {
        call("ShowUserCenter");
    }
    
    // 切换账号接口
    public void SwitchAccount()
    {
        call("SwitchAccount");
    }
    
    // 提交角色数据
    public void SetUserName(string username)
    {
        // Each of these setters passes a single string to the Java method of the same name,
        // including numeric-looking values such as balance and levels.
        call("SetUserName", username);
    }
    
    public void SetUserId(string userId)
    {
        call("SetUserId", userId);
    }

    public void SetAccessToken(string accessToken)
    {
        call("SetAccessToken", accessToken);
    }

    public void SetNotifyUri(string notifyUri)
    {
        call("SetNotifyUri", notifyUri);
    }

    public void SetBalance(string balance)
    {
        call("SetBalance", balance);
    }
    
    public void SetVipLevel(string vipLevel)
    {
        call("SetVipLevel", vipLevel);
    }
    
    public void SetRoleLevel(string roleLevel)
    {
        call("SetRoleLevel", roleLevel);
    }

    public void SetUnionName(string unionName)
    {
        call("SetUnionName", unionName);
    }
    
    public void SetRoleName(string roleName)
    {
        call("SetRoleName", roleName);
    }
    
    public void SetRoleId(string roleId)
    {
        call("SetRoleId", roleId);
    }
    
    public void SetServerName(string serverName)
    {
        call("SetServerName", serverName);
    }
    
    public void SetServerId(string serverId)
    {
        call("SetServerId", serverId);
    }
    
    // 显示平台悬浮窗
    public void ShowPlatformToolbar()
    {
        call("ShowPlatformToolbar");
    }
    
    // 隐藏平台悬浮窗
    public void HidePlatformToolbar()
    {
        call("HidePlatformToolbar");
    }
    
    // 显示暂停页面
    public void ShowPausePage()
    {
        call("ShowPausePage");
    }
    
    // 显示退出页面
    public void ShowExitPage()
    {
        call("ShowExitPage");
    }
    
    // 防沉迷接口
    public void AntiAddiction()
    {
        call("AntiAddiction");
    }
    
    //实名注册接口
    public void RealNameRegist()
    {
        call("RealNameRegist");
    }

    public void ClickBack()
    {
        call("ClickBack");
    }
    
    public void Log(string logStr)
    {
        call("Log", logStr);
    }
    
    //  SDK是否已经初始化完毕
    public bool IsReady()
    {
        // Returns the Java boolean unchanged, so callers can poll this before using the other
        // calls.
        return callReturnBool("IsReady");
    }
    
    // 上传用户数据
    public void SubmitUserInfo()
    {
        call("SubmitUserInfo");
    }
    
    // 统计相关
    public void OnRegisterSuccess(string userId)
    {
        call("OnRegisterSuccess", userId);
    }
    
    public void OnLoginSuccess(string userId)
    {
        call("OnLoginSuccess", userId);
    }
    
    public void OnPaySuccess(string userId, string orderId, int fen, string currency)
    {
        // The payment amount is again an int in fen, as in ShowPayView.
        call("OnPaySuccess", userId, orderId, fen, currency);
    }
}
