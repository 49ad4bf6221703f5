/*
 * Data holders for one battle: each side's heroes, main position and main hero, the server's
 * result with drops, and the battle type and outcome.
 */
using System.Collections.Generic;

public sealed class BattleSide
{
    public List<battle.msg.Hero> listHero;
    public byte mainPos;
    public battle.msg.Hero mainHero;
    public int formId;
    /// <summary>
    /// Scans the list in order and returns the first hero with the id, or null when none matches.
    /// </summary>
    public battle.msg.Hero GetHero(int id)
    {
        foreach(var hero in listHero)
        {
            if(hero.id == id)
            {
                return hero;
            }
        }
        return null;
    }
}

public sealed class BattleResult
{
    public bool win;
    public packages.msg.DropDetail dropDetail;
    public int rate;
}

public sealed class BattleContext
{
    public enum BattleType
    {
        None,
        Chapter,
        JJC,
        Biwu,
        Rob,
        JTZ,
    }
    public BattleType Type { get; set; }
    public bool win;
    public object userData;
}
