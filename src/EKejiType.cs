/// <summary>
/// The guild's technologies (JunTuanMgr.GetKeji), one per building; the numbers are those of
/// cfg.JunTuanUpgradeType.
/// </summary>
public enum EKejiType
{
    shuaizhang = cfg.JunTuanUpgradeType.YingZhang,
    diaoxiang = cfg.JunTuanUpgradeType.DiaoXiang,
    zhanzheng = cfg.JunTuanUpgradeType.ZhanYuan,
    fangyu = cfg.JunTuanUpgradeType.FangYuan,
    majiu = cfg.JunTuanUpgradeType.MaJiu,
    wuzi = cfg.JunTuanUpgradeType.CangKu,
}
