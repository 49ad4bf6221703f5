/*
 * Integer codes for melee and ranged attacks, numbered from zero.
 */
namespace cfg
{
public sealed class AttackType
{
    public const int close = 0; // 近战
    public const int remote = 1; // 远程
};
}
