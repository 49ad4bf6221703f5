/// <summary>
/// Kinds of item, as held in ItemsCfg.type; the numbers are those of cfg.ItemType.
/// </summary>
public enum ItemTypeDef
{
    ITYPE_ITEM = cfg.ItemType.Normal,
    ITYPE_EQUIPFRAG = cfg.ItemType.EuipFrag,
    ITYPE_HEROFRAG = cfg.ItemType.HeroFrag,
}
