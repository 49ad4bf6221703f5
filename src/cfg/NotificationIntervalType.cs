///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///推送Delta时间。
///
///客户端非引用。
///</summary>
namespace cfg
{
    /// <summary>
    /// 天
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class NotificationIntervalType
    {
    
       /// <summary>
       /// Repeat period codes for NotificationCfg.interval.
       /// </summary>
       public const int Day = 0;  ///< 天
       public const int Week = 1;  ///< 周
       public const int Month = 2;  ///< 月
    }
}
