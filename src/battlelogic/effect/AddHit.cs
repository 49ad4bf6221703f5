/*
 * Adds change to the target's fixed entry 19 on attach and subtracts it on detach, so the two
 * calls cancel out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class AddHit:HeroEffect {
		private int change;
		
		public AddHit(int change) {
			this.change = change;
		}
		
		public static AddHit CreateObject(List<int> args) {
			return new AddHit(args[0]);
		}
		
		public override void attach(Army releaser, Army target) {
			target.addFixed(19, change);
		}
		
		public override void detach(Army target) {
			target.addFixed(19, -change);
		}
	}

}
