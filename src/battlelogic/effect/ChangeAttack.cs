/*
 * Adds change to the target's fixed entry 0 on attach and removes it on detach. The Army overloads
 * cast the army and forward to the AttachTarget overloads, so both entry points share one
 * implementation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAttack:HeroEffect {
		private int change;
		
		public ChangeAttack(int change) {
			this.change = change;
		}

		public override void attach(AttachTarget target) {
			target.addFixed(0, change);
		}
		
		public override void detach(AttachTarget target) {
			target.addFixed(0, -change);
		}
		
		public static ChangeAttack CreateObject(List<int> args) {
			return new ChangeAttack(args[0]);
		}

		public override void attach(Army releaser, Army target) {
			attach((AttachTarget)target);
		}

		public override void detach(Army target) {
			detach((AttachTarget)target);
		}
	}

}
