///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


namespace cfg
{
    ///<summary>
    ///军团消耗类型
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class JunTuanConsumeType
    {
    
       /// <summary>
       /// Currency codes used by JunTuanConsume.currency.
       /// </summary>
       public const int Money = 0;
       public const int YuanBao = 1;
       public const int JunTuanMaterial = 2;
    }
}
