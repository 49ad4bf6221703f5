using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class AddStatusTimePercent:HeroEffect {
		private int percent;
		
		public AddStatusTimePercent(int percent) {
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			target.addPercent(9, percent);
		}
		
		public override void detach(Army target) {
			target.addPercent(9, -percent);
		}

		public static AddStatusTimePercent CreateObject(List<int> args) {
			return new AddStatusTimePercent(args[0]);
		}
	}

}
