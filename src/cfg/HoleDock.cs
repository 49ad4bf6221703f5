/*
 * Int codes for dock positions: None at 0, four sides from 1 to 4 and four corners from 5 to 8.
 */
namespace cfg
{

public sealed class HoleDock
{
public const int None = 0;
public const int Up = 1;
public const int Down = 2;
public const int Left = 3;
public const int Right = 4;
public const int LeftUp = 5;
public const int LeftDown = 6;
public const int RightUp = 7;
public const int RightDown = 8;
}
}
