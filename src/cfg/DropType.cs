/*
 * Integer codes for drop kinds, kept as int constants so they compare with plain int values
 * without casts. The numbering skips 4, so a 4 matches none of these constants.
 */
namespace cfg
{

public sealed class DropType
{
public const int Money = 0;
public const int Food = 1;
public const int Yuanbao = 2;
public const int Hero = 3;
public const int Item = 5;
public const int Exp = 6;
public const int RandomHero = 7;
public const int Equip = 8;
public const int Reputation = 9;
public const int NaiLi = 10;
public const int HunLi = 11;
public const int Random5StarHero = 12;
public const int RandomEquip = 13;
public const int RandomHeroFrag = 14;
public const int RandomItem = 15;
public const int WuZi = 16;
}
}
