/*
 * Passes 0, change and 0 to ChangeWithDeBuff, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAttackWithDebuff:ChangeWithDeBuff {
		public ChangeAttackWithDebuff(int change):base(0, change, 0) {}

		public static ChangeAttackWithDebuff CreateObject(List<int> args) {
			return new ChangeAttackWithDebuff(args[0]);
		}
	}

}
