/*
 * Handler contract that returns a bool for a releaser, target and skill, with no baoji input.
 */
namespace battlelogic.handler
{
    public interface CanBaoji : Handler
    {
        bool canBaoji(Army releaser, Army target, Skill skill);
    }
}
