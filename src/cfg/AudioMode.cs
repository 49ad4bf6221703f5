/*
 * Integer codes for 2D and 3D audio playback, numbered from zero.
 */
namespace cfg
{
public sealed class AudioMode
{
    public const int Mode2D = 0; // 2D
    public const int Mode3D = 1; // 3D
};
}
