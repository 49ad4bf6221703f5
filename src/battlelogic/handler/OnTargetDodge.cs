/*
 * Handler contract with one void callback taking releaser, target and skill, without a baoji flag.
 */
namespace battlelogic.handler
{
    public interface OnTargetDodge : Handler
    {
        void onTargetDodge(Army releaser, Army target, Skill skill);
    }
}
