/// <summary>
/// Item qualities, the numbers of cfg.EquipmentQuality. White, the lowest, takes the plain frame.
/// </summary>
public sealed class ItemQuality
{
    public const int WHITE = cfg.EquipmentQuality.White;
}
