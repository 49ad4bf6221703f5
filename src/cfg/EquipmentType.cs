/*
 * Int codes for four equipment types, numbered 0 to 3.
 */
namespace cfg
{

public sealed class EquipmentType
{
public const int Weapon = 0;
public const int Book = 1;
public const int BingFu = 2;
public const int Ride = 3;
}
}
