namespace cfg
{
/// <summary>
/// Codes 0 to 3; stored reward types rely on these numbers.
/// </summary>
public sealed class StageRewardType
{
	public const int Hero = 0; //英雄
	public const int Item = 1; //物品
	public const int Gem = 2; //将玉
	public const int Equip = 3; //装备
}
}
