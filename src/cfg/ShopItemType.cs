namespace cfg
{
/// <summary>
/// Codes 0 to 6; values are kept as plain ints in data.
/// </summary>
public sealed class ShopItemType
{
	public const int Yuanbao = 0; //元宝
	public const int RMB = 1;
	public const int FOOD = 2; //兵粮
	public const int ITEM = 3; //道具
	public const int JunLing = 4; //军令
	public const int JingTie = 5; //精铁
    public const int YueKa = 6; //月卡
}
}
