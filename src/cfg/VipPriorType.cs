/*
 * Integer codes 0 to 15 for VIP limits such as purchase counts and carry caps, as their comments
 * describe. Codes 4, 5, 9 and 10 have no comment.
 */
namespace cfg
{
public sealed class VipPriorType
{
	public const int BuyFood = 0; //购买兵粮的次数
	public const int BuyNaili = 1; //购买耐力的次数
	public const int RefreshJiangHun = 2; //刷新将魂库的次数
	public const int CarryHero = 3; //可携带的武将数量
	public const int ResetHeroChapter = 4;
	public const int ResetZhuanJiChapter = 5;
	public const int CarryEquip = 6; //可携带的装备数量
	public const int FriendLimit = 7; //好友上限
	public const int BuyJingTie = 8; //精铁许购数量
	public const int BuyJingYan = 9;
	public const int BuyJinQian = 10;
	public const int BuyMoney = 11; //铜钱许购数量
	public const int OwnMineNum = 12; //战场最大拥有的矿数
	public const int BuyRobChance = 13; //购买掠夺对战次数的数量
    public const int JtzZhiliaoNum = 14; //军团战术前步骤数量
    public const int JtzLianshengNum = 15; //军团战默认连胜次数
}
}
