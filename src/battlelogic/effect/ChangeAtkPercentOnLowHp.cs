/*
 * Passes x, 0, 0 and changePercent to ChangeOnLowHp, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAtkPercentOnLowHp:ChangeOnLowHp {

		public ChangeAtkPercentOnLowHp(int x, int changePercent):base(x, 0, 0, changePercent) {}

		public static ChangeAtkPercentOnLowHp CreateObject(List<int> args) {
			return new ChangeAtkPercentOnLowHp(args[0], args[1]);
		}
	}

}
