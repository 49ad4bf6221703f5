/// <summary>
/// Values the mail screen compares its reward rows and items with.
/// </summary>
public sealed class Const
{
    /// <summary>
    /// Kinds of reward row (ItemMgr.ItemDescInfo.type): the drop types ItemMgr gives them.
    /// </summary>
    public enum PackageType
    {
        ITEM = cfg.ItemsCfg.TYPE_DROP_ITEM,
        HERO = cfg.ItemsCfg.TYPE_DROP_HERO,
        EQUIP = cfg.ItemsCfg.TYPE_DROP_EQUIP,
    }

    /// <summary>
    /// Kinds of item, as held in ItemsCfg.type; the numbers are those of cfg.ItemType.
    /// </summary>
    public enum ItemType
    {
        EQUIP_FRAG = cfg.ItemType.EuipFrag,
        CHARACTER_FRAG = cfg.ItemType.HeroFrag,
    }
}
