/*
 * Passes x, 12, 0 and changePercent to ChangeOnLowHp, which supplies all the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeBingzhongPercentOnLowHp:ChangeOnLowHp {
		
		public ChangeBingzhongPercentOnLowHp(int x, int changePercent):base(x, 12, 0, changePercent) {}
		
		public static ChangeBingzhongPercentOnLowHp CreateObject(List<int> args) {
			return new ChangeBingzhongPercentOnLowHp(args[0], args[1]);
		}
	}

}
