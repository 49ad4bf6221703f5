/// <summary>
/// What using an item does, as held in ItemsCfg.usage; the numbers are those of cfg.ItemUsage.
/// The bag uses a plain item at once (NONE), opens hero search for a search item (EXPLORE) and
/// the skill upgrade screen for a skill item (DIRECT).
/// </summary>
public enum ItemUsageDef
{
    ITEMUSAGE_NONE = cfg.ItemUsage.None,
    ITEMUSAGE_EXPLORE = cfg.ItemUsage.HeroSearch,
    ITEMUSAGE_DIRECT = cfg.ItemUsage.Skill,
}
