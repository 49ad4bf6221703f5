/*
 * Integer codes separating music from sound effects, numbered from zero.
 */
namespace cfg
{
public sealed class AudioType
{
    public const int Music = 0; // 音乐
    public const int Sound = 1; // 音效
};
}
