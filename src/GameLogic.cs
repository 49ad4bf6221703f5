/// <summary>
/// Shop item types (ShopCfg.type) that go through the platform's payment; the numbers are those
/// of cfg.ShopItemType.
/// </summary>
public sealed class GameLogic
{
    /// <summary>
    /// Yuanbao bought with real money.
    /// </summary>
    public const int SHOP_PREPAID_TYPE = cfg.ShopItemType.RMB;

    /// <summary>
    /// The monthly card, also bought with real money.
    /// </summary>
    public const int SHOP_MONTHY_CARD_TYPE = cfg.ShopItemType.YueKa;
}
