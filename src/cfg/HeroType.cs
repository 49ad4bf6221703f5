/*
 * Int codes for three hero type values, 0 to 2.
 */
namespace cfg
{

public sealed class HeroType
{
public const int Normal = 0;
public const int Money = 1;
public const int Exp = 2;
}
}
