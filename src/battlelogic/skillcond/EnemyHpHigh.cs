/*
 * Passes when any enemy in range has hp strictly above percent of its entry 2. For example,
 * percent 50, entry 1000 and hp 600 give 60000 > 50000; an empty range fails.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class EnemyHpHigh:SkillCondition {
		private int percent;
		
		public EnemyHpHigh(int percent) {
			this.percent = percent;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> enemies = skill.getEnemiesInRange();
			foreach (int enemyId in enemies) {
				Army enemy = Singleton<Battle>.Instance.getArmy(enemyId);
				if (enemy == null){
					
				}else if (enemy.getHp() * 100 > percent * enemy.getValue(2)) {
					return true;
				}
			}
			
			return false;
		}

		public static EnemyHpHigh CreateObject(List<int> args) {
			return new EnemyHpHigh(args[0]);
		}
	}

}
