/*
 * Int codes for five hero color values, 0 to 4.
 */
namespace cfg
{

public sealed class HeroColor
{
public const int Bai = 0;
public const int Hei = 1;
public const int Tong = 2;
public const int Yin = 3;
public const int Jin = 4;
}
}
