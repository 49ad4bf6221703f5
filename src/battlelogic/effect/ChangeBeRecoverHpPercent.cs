/*
 * Adds change to the target's percent entry 14 while attached; detach subtracts the same amount,
 * so one attach followed by one detach cancels out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBeRecoverHpPercent:HeroEffect {
		private int change;
		
		public ChangeBeRecoverHpPercent(int change) {
			this.change = change;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(14, change);
		}
		
		public override void detach(Army target) {
			target.addPercent(14, -change);
		}

		public static ChangeBeRecoverHpPercent CreateObject(List<int> args) {
			return new ChangeBeRecoverHpPercent(args[0]);
		}
	}

}
