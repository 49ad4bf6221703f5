/*
 * Adds change to the target's fixed entry 4 while attached and subtracts it on detach, so paired
 * calls leave no residue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeDodge:HeroEffect {
		private int change;
		
		public ChangeDodge(int change) {
			this.change = change;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addFixed(4, change);
		}
		
		public override void detach(Army target) {
			target.addFixed(4, -change);
		}

		public static ChangeDodge CreateObject(List<int> args) {
			return new ChangeDodge(args[0]);
		}
	}

}
