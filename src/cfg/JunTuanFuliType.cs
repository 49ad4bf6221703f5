///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///客户端引用= JunTuanFuliType.cs
///</summary>
namespace cfg
{
    ///<summary>
    ///军团福利类型
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class JunTuanFuliType
    {
    
       /// <summary>
       /// Values of the welfare type column. Only the granary is marked as upgradable.
       /// </summary>
       public const int Farm = 0;  ///< 粮仓（可升级）
       public const int JingTie = 1;  ///< 精铁资源
    }
}
