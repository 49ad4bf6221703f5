/*
 * Passes x, 4, change and 0 to ChangeOnLowHp, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeDodgeOnLowHp:ChangeOnLowHp {

		public ChangeDodgeOnLowHp(int x, int change):base(x, 4, change, 0) {}

		public static ChangeDodgeOnLowHp CreateObject(List<int> args) {
			return new ChangeDodgeOnLowHp(args[0], args[1]);
		}
	}

}
