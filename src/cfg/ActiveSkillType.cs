/*
 * Integer codes for the kinds of active skill, numbered from zero.
 */
namespace cfg
{
public sealed class ActiveSkillType
{
    public const int NORMAL = 0; // 普通技能
    public const int MAIN_HERO = 1; // 主角光辉技能
    public const int ROLE_SKILL = 2; // 将领技能
};
}
