/*
 * Adds percent to the target's percent entry 16 while attached; detach subtracts it again, so one
 * attach followed by one detach cancels out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeDebuffProb:HeroEffect {
		private int percent;
		
		public ChangeDebuffProb(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(16, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(16, -percent);
		}

		public static ChangeDebuffProb CreateObject(List<int> args) {
			return new ChangeDebuffProb(args[0]);
		}
	}

}
