/// <summary>
/// The item table's values as the hero fragment screen reads them.
/// </summary>
public sealed class ItemsModel
{
    /// <summary>
    /// Kinds of item, as held in ItemsCfg.type; the numbers are those of cfg.ItemType.
    /// </summary>
    public enum ItemType
    {
        HERO_FRAG = cfg.ItemType.HeroFrag,
    }
}
