/*
 * Passes 0, 0 and the config percent to ChangeWithBuff, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAtkPercentWithBuff:ChangeWithBuff {
		
		public ChangeAtkPercentWithBuff(int percent):base(0, 0, percent) {}

		public static ChangeAtkPercentWithBuff CreateObject(List<int> args) {
			return new ChangeAtkPercentWithBuff(args[0]);
		}
	}

}
