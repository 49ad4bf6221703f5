/// <summary>
/// Static callbacks raised by ExchangeMgr after server replies.
/// </summary>
public class ExchangeEvent
{
    /// <summary>
    /// 刷新次数发生改变
    /// </summary>
    public static Utils.VoidDelegate OnRefreshNumChanged;
    /// <summary>
    /// 兑换物件列表发生改变
    /// </summary>
    public static Utils.VoidDelegate OnItemInfoChanged;
    /// <summary>
    /// 兑换物件，参数：兑换物件的索引
    /// </summary>
    public static Utils.IntDelegate OnExchanged;
}
