/*
 * Passes when some enemy in range has haveStatus equal to the flag. With flag 0, one status-free
 * enemy is enough; an empty range fails either way, and ids with no army are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class EnemyHaveStatus:SkillCondition {
		private bool have;
		
		public EnemyHaveStatus(int have) {
			this.have = have != 0;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> enemies = skill.getEnemiesInRange();
			foreach (int enemyId in enemies) {
				Army enemy = Singleton<Battle>.Instance.getArmy(enemyId);
				if (enemy == null){

				}else if (enemy.haveStatus() == have) {
					return true;
				}
			}
			
			return false;
		}

		public static EnemyHaveStatus CreateObject(List<int> args) {
			return new EnemyHaveStatus(args[0]);
		}
	}

}
