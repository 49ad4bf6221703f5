/*
 * Two integer codes: Normal is 0 and Hit is 1.
 */
namespace cfg
{
public sealed class SkillHit
{
	public const int Normal = 0;
	public const int Hit = 1;
}
}
