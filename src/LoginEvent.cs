using UnityEngine;
using cfg;

/// <summary>
/// Static hooks for resource and server list updates at login; listeners must remove themselves or
/// they stay attached.
/// </summary>
public class LoginEvent 
{
    /// <summary>
    /// 资源更新准备好
    /// 准备好资源就触发这个事件
    /// </summary>
	public static Utils.VoidDelegate OnUpdateReady;

    /// <summary>
    /// 资源更新完成
    /// </summary>
    public static Utils.VoidDelegate OnUpdateFinished;

    /// <summary>
    /// 服务器列表更新完成
    /// </summary>
    public static Utils.VoidDelegate OnServerListUpdateFinished;

    /// <summary>
    /// 资源更新失败
    /// </summary>
    public static Utils.VoidDelegate OnUpdateFailed;

    /// <summary>
    /// 需要安装新的客户端
    /// </summary>
    public static Utils.VoidDelegate OnNeedInstallNewClient;
}
