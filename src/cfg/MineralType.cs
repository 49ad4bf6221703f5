///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///矿种类型
///
///客户端非引用。
///</summary>
namespace cfg
{
    ///<summary>
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class MineralType
    {
    
       /// <summary>
       /// Resource codes for the mineral type column.
       /// </summary>
       public const int Food = 0;  ///< 粮草
       public const int Money = 1;  ///< 千两银
       public const int YuanBao = 2;  ///< 元宝
    }
}
