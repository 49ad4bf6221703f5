/*
 * Passes 0, 0 and the single config percent to ChangeOnSelfDeBuff, which supplies all the
 * behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAtkPercentOnSelfDebuff:ChangeOnSelfDeBuff {

		public ChangeAtkPercentOnSelfDebuff(int percent):base(0, 0, percent) {}

		public static ChangeAtkPercentOnSelfDebuff CreateObject(List<int> args) {
			return new ChangeAtkPercentOnSelfDebuff(args[0]);
		}
	}

}
