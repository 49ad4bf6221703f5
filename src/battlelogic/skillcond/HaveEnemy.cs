/*
 * A config value of 0 makes the condition pass only when no enemy is in range. Any other value
 * makes it pass when at least one enemy is in range.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class HaveEnemy:SkillCondition {
		private bool notHave;
		
		public HaveEnemy(int have) {
			notHave = have == 0;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			return notHave ? skill.getEnemiesInRange().Count == 0 : skill.getEnemiesInRange().Count > 0;
		}

		public static HaveEnemy CreateObject(List<int> args) {
			return new HaveEnemy(args[0]);
		}
	}

}
