/*
 * Adds percent to the target's percent entry 11 while attached; detach subtracts the same amount,
 * so one attach followed by one detach leaves no net change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class AddBuffTimePercent:HeroEffect {
		private int percent;
		
		public AddBuffTimePercent(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(11, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(11, -percent);
		}

		public static AddBuffTimePercent CreateObject(List<int> args) {
			return new AddBuffTimePercent(args[0]);
		}
	}

}
