/*
 * Passes once battle time reaches a deadline fixed at construction: the current time plus a random
 * delay in milliseconds drawn from timeMin..timeMax. If timeMin exceeds timeMax, the delay
 * collapses to timeMin.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

namespace battlelogic.skillcond {
	public sealed class TimeCond:SkillCondition {
		private float timeout;
		
		public TimeCond(int timeMin, int timeMax) {
			if (timeMin > timeMax) {
				timeMax = timeMin;
			}
			timeout = Battle.time + Singleton<Battle>.Instance.GetRandom().Next(timeMin, timeMax) / 1000f;
		}
		
		public override bool Tick(Skill skill, BetterList<Army> targets) {
			return Battle.time >= timeout;
		}
		
		public static TimeCond CreateObject(List<int> args) {
			return new TimeCond(args[0], args[1]);
		}
	}

}
