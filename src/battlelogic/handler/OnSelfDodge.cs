/*
 * Handler contract with one void callback taking releaser, target and skill, without a baoji flag.
 */
namespace battlelogic.handler
{
    public interface OnSelfDodge : Handler
    {

        void onSelfDodge(Army releaser, Army target, Skill skill);
    }
}
