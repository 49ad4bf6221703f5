/// <summary>
/// Shop goods whose holding is capped before a purchase, as held in ShopCfg.type; the numbers are
/// those of cfg.ShopItemType.
/// </summary>
public enum eGoodsCategory
{
    GOODS_CATEGORY_FOOD = cfg.ShopItemType.FOOD,
    GOODS_CATEGORY_ITEM = cfg.ShopItemType.ITEM,
    GOODS_CATEGORY_NAILI = cfg.ShopItemType.JunLing,
}
