/*
 * Passes 5, change and 0 to ChangeWithBuff, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBaojiWithBuff:ChangeWithBuff {
		
		public ChangeBaojiWithBuff(int change):base(5, change, 0) {}

		public static ChangeBaojiWithBuff CreateObject(List<int> args) {
			return new ChangeBaojiWithBuff(args[0]);
		}
	}

}
