/*
 * A config value of 0 makes the condition pass only when no friend is in range. Any other value
 * makes it pass when at least one friend is in range.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class HaveFriend:SkillCondition {
		private bool notHave;
		
		public HaveFriend(int have) {
			notHave = have == 0;
		}
		
		public override bool Tick(Skill skill, BetterList<Army> targets) {
			return notHave ? skill.getFriendsInRange().Count == 0 : skill.getFriendsInRange().Count > 0;
		}
		
		public static HaveFriend CreateObject(List<int> args) {
			return new HaveFriend(args[0]);
		}
	}

}
