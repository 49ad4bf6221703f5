namespace cfg
{
/// <summary>
/// From 2 on, codes come in pairs where even sorts ascending and odd descending, for example
/// WuliDown 6 and WuliUp 7.
/// </summary>
public sealed class SkillTargetSelect
{
	public const int None = 0; //无
	public const int Random = 1; //随机
	public const int HpDown = 2; //hppre从小到大
	public const int HpUp = 3; //hppre从大到小
	public const int HaveBuff = 4; //包含buffId为28,29,30的BUFF
	public const int HaveDebuff = 5; //包含buffId为31,32,33的BUFF
	public const int WuliDown = 6; //物理攻击力从小到大
	public const int WuliUp = 7; //物理攻击力从大到小
	public const int ZhiliDown = 8; //智力从小到大
	public const int ZhiliUp = 9; //智力从大到小
	public const int ShiqiDown = 10; //意志力从小到大
	public const int ShiqiUp = 11; //意志力从大到小
	public const int DistanceDown = 12; //距离从小到大
	public const int DistanceUp = 13; //距离从大到小
}
}
