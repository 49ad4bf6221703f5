/*
 * Passes when at least one enemy in the skill's range, looked up by id in the battle, has a status
 * with the configured id. Ids with no army are skipped, and an empty range fails.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class EnemyHaveSomeStatus:SkillCondition {
		private int id;
		
		public EnemyHaveSomeStatus(int id) {
			this.id = id;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> enemies = skill.getEnemiesInRange();
			foreach (int enemyId in enemies) {
				Army enemy = Singleton<Battle>.Instance.getArmy(enemyId);
				if (enemy == null){
					
				}else if (enemy.haveStatusOfId(id)) {
					return true;
				}
			}
			
			return false;
		}

		public static EnemyHaveSomeStatus CreateObject(List<int> args) {
			return new EnemyHaveSomeStatus(args[0]);
		}
	}

}
