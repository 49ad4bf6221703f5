/*
 * Adds change to the target's percent entry 0 on attach and subtracts it on detach. The Army
 * overloads cast the army and forward to the AttachTarget overloads, so both entry points share
 * one implementation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAttackPercent:HeroEffect {
		private int change;
		
		public ChangeAttackPercent(int change) {
			this.change = change;
		}
		
		public override void attach(AttachTarget target) {
			target.addPercent(0, change);
		}
		
		public override void detach(AttachTarget target) {
			target.addPercent(0, -change);
		}

		public override void attach(Army releaser, Army target) {
			attach((AttachTarget)target);
		}

		public override void detach(Army target) {
			detach((AttachTarget)target);
		}

		public static ChangeAttackPercent CreateObject(List<int> args) {
			return new ChangeAttackPercent(args[0]);
		}
	}

}
