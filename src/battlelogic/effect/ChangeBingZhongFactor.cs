/*
 * Adds percent to the target's percent entry 12 while attached; detach subtracts the same amount,
 * so one attach followed by one detach cancels out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBingZhongFactor:HeroEffect {
		private int percent;
		
		public ChangeBingZhongFactor(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(12, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(12, -percent);
		}
		
		public static ChangeBingZhongFactor CreateObject(List<int> args) {
			return new ChangeBingZhongFactor(args[0]);
		}
	}
	
}
