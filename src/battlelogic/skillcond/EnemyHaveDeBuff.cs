/*
 * Skill condition that mirrors the buff check for debuffs. It passes when any resolvable enemy in
 * the skill's range has a debuff state equal to the flag from args[0], where non-zero means true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace battlelogic.skillcond
{
    /// <summary>
    /// 敌方有减益状态
    /// </summary>
    public sealed class EnemyHaveDeBuff : SkillCondition
    {
        private readonly bool have;

        public EnemyHaveDeBuff(int have)
        {
            this.have = (have != 0);
        }

        public override bool Tick(Skill skill, BetterList<Army> targets)
        {
            List<int> enemyIds = skill.getEnemiesInRange();
            foreach (int enemyId in enemyIds)
            {
                Army enemy = Battle.Instance.getArmy(enemyId);
                if (enemy == null)
                {
                    continue;
                }
                // Ids that no longer resolve are skipped, and an empty range yields false; with
                // have false, one enemy without a debuff is enough.
                if(enemy.haveDebuff() == have)
                {
                    return true;
                }
            }
            return false;
        }

        public static EnemyHaveDeBuff CreateObject(List<int> args)
        {
            return new EnemyHaveDeBuff(args[0]);
        }
    }
}
