namespace cfg
{
/// <summary>
/// Codes 0 to 3; renumbering would change how stored values read.
/// </summary>
public sealed class Property
{
	public const int attack = 0; //物理攻击力
	public const int defence = 1; //物理防御力
	public const int zhili = 2; //智力
	public const int yizhi = 3; //意志
}
}
