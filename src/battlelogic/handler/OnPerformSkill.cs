/*
 * Handler contract with one void callback taking releaser, target, skill and a baoji flag.
 */
namespace battlelogic.handler
{
    public interface OnPerformSkill : Handler
    {
        void perform(Army releaser, Army target, Skill skill, bool baoji);
    }
}
