/*
 * Int codes for arrow orientation: None at 0, then four directions from 1 to 4.
 */
namespace cfg
{

public sealed class HoleArrowOrien
{
public const int None = 0;
public const int Up = 1;
public const int Down = 2;
public const int Left = 3;
public const int Right = 4;
}
}
