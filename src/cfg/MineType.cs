///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using Share;
using cfg;


///<summary>
///矿点类型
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
    public sealed  class MineType
    {
    
       /// <summary>
       /// Resource codes for the mine type column.
       /// </summary>
       public const int Money = 0;
       public const int Hunli = 1;
    }
}
