/*
 * Adds percent to the target's percent entry 10 while attached; detach subtracts the same amount,
 * so one attach followed by one detach leaves no net change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class AddDebuffTimePercent:HeroEffect {
		private int percent;
		
		public AddDebuffTimePercent(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(10, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(10, -percent);
		}
		
		public static AddDebuffTimePercent CreateObject(List<int> args) {
			return new AddDebuffTimePercent(args[0]);
		}
	}

}
