///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///道具用途和限制。
///
///客户端配置表："道具表和掉落表.xlsx"\"ItemsCfg"表：【Usage】列。
///</summary>
namespace cfg
{
    /// <summary>
    /// 无用途
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：shared
    ///</summary>
    public sealed  class ItemUsage
    {
    
       /// <summary>
       /// Values of the item usage column. Several usages only make sense together with an argument
       /// column, as noted on each entry.
       /// </summary>
       public const int None = 0;  ///< 无用途
       public const int HeroSearch = 1;  ///< 武将寻访。和Arg组合使用，配置武将抽卡ID
       public const int Skill = 2;  ///< 技能相关，配置技能改变ID
       public const int Form = 3;  ///< 阵型相关，配置阵型卡ID
       public const int EquipUpgrade = 4;  ///< 装备精华，用来升级装备。配置升级exp掉落ID
       public const int EquipCompose = 5;  ///< 装备碎片，用来合成装备。和Arg组合使用，配置装备碎片合成装备掉落ID
       public const int EquipDrop = 6;  ///< 装备掉落Id
       public const int HeroCompose = 7;  ///< 武将碎片，用来合成武将。配合Arg使用，配置半将碎片合成武将阶段提升卡ID
       /// <summary>
       /// Each gift item has an id that is unique on the client.
       /// </summary>
       public const int Gift = 8;  ///< 礼盒道具，每个礼盒道具在客户端有唯一性ID，不走GodSave
    }
}
