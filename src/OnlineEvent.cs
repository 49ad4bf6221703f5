/// <summary>
/// Static hooks raised by OnlineMgr. Each stays null until something subscribes, so every
/// invocation is null-checked.
/// </summary>
public class OnlineEvent{
	/// <summary>
	/// 登录完成.
	/// </summary>
	public static Utils.VoidDelegate onLoginFinished;
	/// <summary>
	/// 关闭连接.
	/// </summary>
	public static Utils.VoidDelegate OnCloseSession;
	/// <summary>
	/// 断开连接.
	/// </summary>
	public static Utils.VoidDelegate OnConnectionLost;
	/// <summary>
	/// 与游戏服务器连接失败
	/// </summary>
	public static Utils.VoidDelegate OnConnectFailed;
	/// <summary>
	/// 当日期变化
	/// </summary>
	public static Utils.VoidDelegate OnDayChanged;
    /// <summary>
    /// 重连成功
    /// </summary>
    public static Utils.VoidDelegate onReloginFinished;
}
