/*
 * Handler contract with one void callback that receives a single Army and no skill.
 */
namespace battlelogic.handler
{
    public interface OnBattleStart : Handler
    {

        void onBattleStart(Army army);
    }
}
