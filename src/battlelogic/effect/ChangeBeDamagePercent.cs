/*
 * Lowers the target's percent entry 7 while attached; note the sign. A config value of 20 applies
 * -20, and detach adds 20 back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBeDamagePercent:HeroEffect {
		private int percent;
		
		public ChangeBeDamagePercent(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(7, -percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(7, percent);
		}

		public static ChangeBeDamagePercent CreateObject(List<int> args) {
			return new ChangeBeDamagePercent(args[0]);
		}
	}

}
