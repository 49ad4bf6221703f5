/*
 * Integer codes for price kinds, numbered 0 to 2.
 */
namespace cfg
{
public sealed class PriceType
{
	public const int Money = 0;
	public const int Hunli = 1;
	public const int YuanBao = 2;
}
}
