///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///客户端引用 = JunTuanUpgradeType.cs
///</summary>
namespace cfg
{
    /// <summary>
    /// 兵营
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class JunTuanUpgradeType
    {
    
       /// <summary>
       /// Building types for the upgrade table's type column.
       /// </summary>
       public const int YingZhang = 0;  ///< 兵营
       public const int DiaoXiang = 1;  ///< 雕像
       public const int ZhanYuan = 2;  ///< 战员
       public const int FangYuan = 3;  ///< 防御设施
       public const int MaJiu = 4;  ///< 马厩
       public const int CangKu = 5;  ///< 仓库
    }
}
