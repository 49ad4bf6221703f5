namespace cfg
{
/// <summary>
/// PeriodActivityCfg.type as an enum, with the numbers of PeriodActivityType.
/// </summary>
public enum EPeriodActivityType
{
	CHARGE = PeriodActivityType.Charge,
	XIULIAN = PeriodActivityType.XiuLian, //修炼马活动
	CONSUME = PeriodActivityType.Consume,
}
}
