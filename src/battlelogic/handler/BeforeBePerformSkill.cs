/*
 * Handler contract with one void callback taking releaser, target and skill, without a baoji flag.
 */
namespace battlelogic.handler
{
    public interface BeforeBePerformSkill : Handler
    {
        void beforeBePerform(Army releaser, Army target, Skill skill);
    }
}
