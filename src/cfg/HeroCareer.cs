/*
 * Int codes for four hero career values, 0 to 3.
 */
namespace cfg
{

public sealed class HeroCareer
{
public const int TongShuai = 0;
public const int WuJiang = 1;
public const int ZhiJiang = 2;
public const int Material = 3;
}
}
