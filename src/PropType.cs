/// <summary>
/// Keys of DropDetail.dropProps: the drop types of cfg.DropType.
/// </summary>
public enum PropType
{
    GOLD = cfg.DropType.Money,
    YUANBAO = cfg.DropType.Yuanbao,
}
