/*
 * Passes when any friend in range has hp strictly below percent of its entry 2. For example,
 * percent 30 and entry 1000 pass at hp 299 but not at 300; an empty range fails.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class FriendHpLow:SkillCondition {
		private int percent;
		
		public FriendHpLow(int percent) {
			this.percent = percent;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> friends = skill.getFriendsInRange();
			foreach (int friendId in friends) {
				Army friend = Singleton<Battle>.Instance.getArmy(friendId);
				if (friend == null){
					
				}else if (friend.getHp() * 100 < percent * friend.getValue(2)) {
					return true;
				}
			}
			
			return false;
		}

		public static FriendHpLow CreateObject(List<int> args) {
			return new FriendHpLow(args[0]);
		}
	}

}
