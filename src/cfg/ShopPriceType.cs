/*
 * Integer codes 0 to 12 for shop price kinds. The trailing comments name the purchase, reset or
 * refresh that each code covers.
 */
namespace cfg
{
public sealed class ShopPriceType
{
	public const int Food = 0; //购买兵粮
	public const int JunLing = 1; //购买军令
	public const int RefreshJiangHun = 2; //刷新将魂池
	public const int ResetYingXiong = 3; //重置英雄
	public const int ResetZhuanJi = 4; //重置专辑
	public const int JingTie = 5; //购买精铁
    /// <summary>
    /// JingYan and JinQian have no comment, so their names are all that describes them.
    /// </summary>
    public const int JingYan = 6;
    public const int JinQian = 7;
    public const int BuyMoney = 8; //购买铜钱
    public const int BuyRobTokenCost = 9; //购买掠夺次数
    public const int BuyExploreCost = 10; //购买探索次数
    public const int JuntuanZhanHuifu = 11; //军团战恢复步骤cost
    public const int JuntuanZhanLiansheng = 12; //军团战连胜奖励
}
}
