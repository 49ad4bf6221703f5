namespace cfg
{
/// <summary>
/// Codes 0 to 18 with None as 0, so a zero value means no destination. Keep the numbers fixed,
/// since stored data relies on them.
/// </summary>
public sealed class TaskDest
{
	public const int None = 0; //空
	public const int PutongFuben = 1; //普通副本
	public const int JingyingFuben = 2; //精英副本
	public const int MingjiangFuben = 3; //名将副本
	public const int WuziFuben = 4; //无字碑副本
	public const int ZhuangbeiBaoguo = 5; //装备宝库
	public const int Tianti = 6; //天梯
	public const int Biwu = 7; //比武
	public const int ShopPage2 = 8; //商店第2页
	public const int ShenmiShop = 9; //神秘商店
	public const int WujiangChakan = 10; //武将查看
	public const int WujiangFenjie = 11; //武将分解
	public const int WujiangChushou = 12; //武将出售
	public const int WujiangJinjie = 13; //武将进阶
	public const int Zhenfa = 14; //阵法
	public const int Buzhen = 15; //布阵
	public const int ZhuangbeiSuipian = 16; //装备碎片
	public const int WujiangJiban = 17; //武将羁绊
	public const int Jianghun = 18; //将魂
}
}
