/// <summary>
/// Indexes into VipCfg.rights; the numbers are those of cfg.VipPriorType.
/// </summary>
public enum VipRightType
{
    MINE_NUM = cfg.VipPriorType.OwnMineNum,
    ROB_TOKEN = cfg.VipPriorType.BuyRobChance,
}
