/*
 * Passes when some friend in range has haveBuff equal to the flag. With flag 0, one buff-free
 * friend is enough; an empty range fails either way, and ids with no army are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class FriendHaveBuff:SkillCondition {
		private bool have;
		
		public FriendHaveBuff(int have) {
			this.have = have != 0;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> friends = skill.getFriendsInRange();
			foreach (int friendId in friends) {
				Army friend = Singleton<Battle>.Instance.getArmy(friendId);
				if (friend == null){

				}else if (friend.haveBuff() == have) {
					return true;
				}
			}
			
			return false;
		}

		public static FriendHaveBuff CreateObject(List<int> args) {
			return new FriendHaveBuff(args[0]);
		}
	}

}
