/*
 * Skill condition that passes when any enemy in the skill's range has a buff state equal to the
 * flag given by args[0], where non-zero means true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace battlelogic.skillcond
{
    /// <summary>
    /// 敌方是否有增益状态
    /// </summary>
    public sealed class EnemyHaveBuff : SkillCondition
    {
        private bool have;

        public EnemyHaveBuff(int have)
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
                // With have false, this passes as soon as one enemy lacks a buff, not only when
                // all of them do; no resolvable enemies in range means false.
                if(enemy.haveBuff() == have)
                {
                    return true;
                }
            }
            return false;
        }

        public static EnemyHaveBuff CreateObject(List<int> args)
        {
            return new EnemyHaveBuff(args[0]);
        }
    }
}
