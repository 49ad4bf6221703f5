namespace battlelogic.handler
{
    /// <summary>
    /// Hook on the target after a skill has landed and its hp change is committed, with the same
    /// baoji flag as the releaser hooks.
    /// </summary>
    public interface AfterBePerformSkill : Handler
    {
        void afterBePerform(Army releaser, Army target, Skill skill, bool baoji);
    }
}
