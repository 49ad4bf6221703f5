/*
 * Checks the releaser itself: hp × 100 < percent × entry 2. So percent 30 with entry 1000 passes
 * below 300 hp but not at exactly 300.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class SelfHpLow:SkillCondition {
		private int percent;
		
		public SelfHpLow(int percent) {
			this.percent = percent;
		}
		
		public override bool Tick(Skill skill, BetterList<Army> targets) {
			Army user = skill.getReleaser();
			return user.getHp() * 100 < percent * user.getValue(2);
		}
		
		public static SelfHpLow CreateObject(List<int> args) {
			return new SelfHpLow(args[0]);
		}
	}

}
