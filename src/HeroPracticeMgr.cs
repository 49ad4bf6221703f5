/// <summary>
/// Hero practice: spare hero cards fed into one hero for exp. The request (practice.msg.CPractice)
/// and its answer (SPractice) belong to HeroPracticePanel, which sets SPractice.handler itself while
/// it is shown and clears it on hide, so nothing may be registered for SPractice here. What the
/// practice changes comes through HeroMgr: the hero's exp and level (SHeroExpChanged) and the
/// material cards taken away (SRemoveHero). The manager therefore holds no state of its own.
/// </summary>
public class HeroPracticeMgr : Singleton<HeroPracticeMgr>
{
    public void Init()
    {
    }
}
