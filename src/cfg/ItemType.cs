///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using System;
using Share;
using cfg;


///<summary>
///道具类型。
///
///客户端配置表："道具表和掉落表.xlsx"\"ItemsCfg"表：【Type】列。
///</summary>
namespace cfg
{
    /// <summary>
    /// 物品
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：shared
    ///</summary>
    public sealed  class ItemType
    {
    
       /// <summary>
       /// Values of the item table's type column. The numbers are stored in data, so existing
       /// values must not be renumbered.
       /// </summary>
       public const int Normal = 0;  ///< 物品
       public const int EuipFrag = 1;  ///< 装备碎片
       public const int FormFrag = 2;  ///< 阵型碎片
       public const int HeroFrag = 3;  ///< 武将碎片
    }
}
