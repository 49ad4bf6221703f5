/*
 * Passes when at least one friend in the skill's range, looked up by id in the battle, has a
 * status with the configured id. Ids with no army are skipped, and an empty range fails.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class FriendHaveSomeStatus:SkillCondition {
		private int id;
		
		public FriendHaveSomeStatus(int id) {
			this.id = id;
		}

		public override bool Tick(Skill skill, BetterList<Army> targets) {
			List<int> friends = skill.getFriendsInRange();
			foreach (int friendId in friends) {
				Army friend = Singleton<Battle>.Instance.getArmy(friendId);
				if (friend == null){

				}else if (friend.haveStatusOfId(id)) {
					return true;
				}
			}
			
			return false;
		}

		public static FriendHaveSomeStatus CreateObject(List<int> args) {
			return new FriendHaveSomeStatus(args[0]);
		}
	}

}
