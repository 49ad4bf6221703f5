/*
 * Passes 0, 0 and the config percent to ChangeWithDeBuff, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAtkPercentWithDebuff:ChangeWithDeBuff {
		
		public ChangeAtkPercentWithDebuff(int percent):base(0, 0, percent) {}

		public static ChangeAtkPercentWithDebuff CreateObject(List<int> args) {
			return new ChangeAtkPercentWithDebuff(args[0]);
		}
	}

}
