/*
 * Skill condition that passes when at least one army on the releaser's side has HP below the
 * configured percent of its Bingli stat; an empty side fails.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;

namespace battlelogic.skillcond
{
    public sealed class AllFriendHaveHpLow : SkillCondition
    {
        private int percent;

        public AllFriendHaveHpLow(int percent)
        {
            this.percent = percent;
        }

        public override bool Tick(Skill skill, BetterList<Army> targets)
        {
            return doCheck(skill.getReleaser().isAttacker());
        }

        private bool doCheck(bool forAttacker)
        {
            List<Army> all = forAttacker ?
                Battle.Instance.getAllAttackers() : Battle.Instance.getAllDefenders();
            foreach (Army attacker in all)
            {
                // Integer cross-multiplication avoids division: percent 30 with Bingli 1000 passes
                // at HP 299 (29900 < 30000) but not at 300.
                if (attacker.getHp() * 100 < percent * attacker.getValue((int)PropName.AttributeBingli))
                {
                    return true;
                }
            }
            return false;
        }
        
        public static AllFriendHaveHpLow CreateObject(List<int> args)
        {
            // args must hold at least one value, which becomes the percent.
            return new AllFriendHaveHpLow(args[0]);
        }
    }
}
