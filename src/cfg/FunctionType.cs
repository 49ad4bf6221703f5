/*
 * Int codes for game functions, numbered 0 to 11 without gaps and kept as constants so they
 * compare with plain ints.
 */
namespace cfg
{

public sealed class FunctionType
{
public const int HeroNum = 0;
public const int AutoBattle = 1;
public const int Sweep = 2;
public const int Form = 3;
public const int Trial = 4;
public const int Exchange = 5;
public const int Tianti = 6;
public const int Biwu = 7;
public const int Zhuanji = 8;
public const int JuntuanJoin = 9;
public const int LuckyDrop = 10;
public const int Mine = 11;
}
}
