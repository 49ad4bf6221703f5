/*
 * Passes x, 5, change and 0 to ChangeOnLowHp, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBaojiOnLowHp:ChangeOnLowHp {

		public ChangeBaojiOnLowHp(int x, int change):base(x, 5, change, 0) {}

		public static ChangeBaojiOnLowHp CreateObject(List<int> args) {
			return new ChangeBaojiOnLowHp(args[0], args[1]);
		}
	}

}
