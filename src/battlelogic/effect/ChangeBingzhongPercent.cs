/*
 * Adds change to the target's percent entry 12 while attached; detach subtracts the same amount,
 * so one attach followed by one detach cancels out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBingzhongPercent:HeroEffect {
		private int change;
		
		public ChangeBingzhongPercent(int change) {
			this.change = change;
		}

		public override void attach(Army releaser, Army target) {
			target.addPercent(12, change);
		}
		
		public override void detach(Army target) {
			target.addPercent(12, -change);
		}

		public static ChangeBingzhongPercent CreateObject(List<int> args) {
			return new ChangeBingzhongPercent(args[0]);
		}
	}

}
