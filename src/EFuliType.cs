/// <summary>
/// The guild's welfare (JunTuanMgr.GetFuliInfo): the farm and the smithy; the numbers are those of
/// cfg.JunTuanFuliType.
/// </summary>
public enum EFuliType
{
    nongchang = cfg.JunTuanFuliType.Farm,
    tiejiangpu = cfg.JunTuanFuliType.JingTie,
}
