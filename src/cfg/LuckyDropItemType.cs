///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///Y玩法道具类型。
///
///客户端非引用。
///</summary>
namespace cfg
{
    /// <summary>
    /// 银币
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class LuckyDropItemType
    {
    
       /// <summary>
       /// Reward kinds for this mode. Fixed kinds name a specific thing, while Random kinds pick
       /// from a pool.
       /// </summary>
       public const int Money = 0;  ///< 银币
       public const int Yuanbao = 1;  ///< 元宝
       public const int Reputation = 2;  ///< 威望
       public const int HunLi = 3;  ///< 魂力
       public const int Item = 4;  ///< 固定物品
       public const int Hero = 5;  ///< 固定武将
       public const int Equip = 6;  ///< 固定装备
       public const int RandomHero = 7;  ///< 随机武将
       public const int RandomEquip = 8;  ///< 随机装备
       public const int RandomHeroFrag = 9;  ///< 随机武将碎片
       public const int RandomItem = 10;  ///< 随机物品
    }
}
