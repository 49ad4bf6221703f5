/*
 * Adds percent to the target's percent entry 6 while attached; detach subtracts the same amount,
 * so one attach followed by one detach cancels out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeDamagePercent:HeroEffect {
		private int percent;
		
		public ChangeDamagePercent(int percent) {
			this.percent = percent;
		}

		public override void attach(Army releaser, Army target) {
			target.addPercent(6, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(6, -percent);
		}

		public static ChangeDamagePercent CreateObject(List<int> args) {
			return new ChangeDamagePercent(args[0]);
		}
	}

}
