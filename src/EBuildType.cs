/// <summary>
/// The guild's buildings, each upgraded as the technology of the same type; the numbers are those
/// of cfg.JunTuanUpgradeType.
/// </summary>
public enum EBuildType
{
    shuaizhang = cfg.JunTuanUpgradeType.YingZhang,
    diaoxiang = cfg.JunTuanUpgradeType.DiaoXiang,
    zhanzheng = cfg.JunTuanUpgradeType.ZhanYuan,
    fangyu = cfg.JunTuanUpgradeType.FangYuan,
    majiu = cfg.JunTuanUpgradeType.MaJiu,
    wuzi = cfg.JunTuanUpgradeType.CangKu,
}
