/*
 * Integer codes for kinds of period activity, numbered from zero.
 */
namespace cfg
{
public sealed class PeriodActivityType
{
	public const int Charge = 0;
	public const int XiuLian = 1; //修炼马活动
	public const int Consume = 2;
}
}
