/*
 * Adds change to the target's fixed entry 5 while attached and subtracts it on detach, so paired
 * calls leave no residue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBaoji:HeroEffect {
		private int change;
		
		public ChangeBaoji(int change) {
			this.change = change;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addFixed(5, change);
		}
		
		public override void detach(Army target) {
			target.addFixed(5, -change);
		}

		public static ChangeBaoji CreateObject(List<int> args) {
			return new ChangeBaoji(args[0]);
		}
	}

}
