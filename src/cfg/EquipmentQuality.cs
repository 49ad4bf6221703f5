/*
 * Int codes for equipment quality, numbered 0 to 4 with no gaps.
 */
namespace cfg
{

public sealed class EquipmentQuality
{
public const int White = 0;
public const int Green = 1;
public const int Blue = 2;
public const int Purple = 3;
public const int Orange = 4;
}
}
