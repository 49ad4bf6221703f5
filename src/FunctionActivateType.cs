/// <summary>
/// Kinds of function unlock, as held in FunctionActivateCfg.type; the numbers are those of
/// cfg.FunctionType.
/// </summary>
public enum FunctionActivateType
{
    /// <summary>
    /// Each member copies its number from cfg.FunctionType at compile time, so the enum and that
    /// type always agree, and a renumbered config constant carries over here after a rebuild.
    /// </summary>
    FunctionActivateTypeHeroNumChange = cfg.FunctionType.HeroNum,
    FunctionActivateTypeAutoBattle = cfg.FunctionType.AutoBattle,
    /// <summary>
    /// This member takes the Sweep number, so a sweep unlock is tested with this member.
    /// </summary>
    FunctionActivateTypeSkipBattle = cfg.FunctionType.Sweep,
    FunctionActivateTypeShowForm = cfg.FunctionType.Form,
    FunctionActivateTypeTrial = cfg.FunctionType.Trial,
    FunctionActivateTypeExchange = cfg.FunctionType.Exchange,
    FunctionActivateTypeTianti = cfg.FunctionType.Tianti,
    FunctionActivateTypeBiwu = cfg.FunctionType.Biwu,
    FunctionActivateTypeZhuanji = cfg.FunctionType.Zhuanji,
    FunctionActivateTypeJuntuanJoin = cfg.FunctionType.JuntuanJoin,
    FunctionActivateTypeLuckyDrop = cfg.FunctionType.LuckyDrop,
    FunctionActivateTypeMine = cfg.FunctionType.Mine,
}
