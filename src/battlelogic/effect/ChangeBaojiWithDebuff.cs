/*
 * Passes 5, change and 0 to ChangeWithDeBuff, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBaojiWithDebuff:ChangeWithDeBuff {
		public ChangeBaojiWithDebuff(int change):base(5, change, 0) {}

		public static ChangeBaojiWithDebuff CreateObject(List<int> args) {
			return new ChangeBaojiWithDebuff(args[0]);
		}
	}

}
