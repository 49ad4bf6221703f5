/*
 * On attach, picks one status at random from up to four configured ids and applies it to the
 * target. On detach, removes that same status.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class AddStatus:HeroEffect {
		private List<int> status = new List<int>();
		private int addStatusId = -1;

		/// <summary>
		/// Ids of zero or less are dropped, so args (3, 0, 0, 7) leave two choices.
		/// </summary>
		public AddStatus(int status1, int status2, int status3, int status4) {
			if (status1 > 0) {
				status.Add(status1);
			}
			if (status2 > 0) {
				status.Add(status2);
			}
			if (status3 > 0) {
				status.Add(status3);
			}
			if (status4 > 0) {
				status.Add(status4);
			}
		}
		
		public override void attach(Army releaser, Army target) {
			if (status.Count > 0) {
				// Random.Range with int bounds excludes the upper bound, which keeps the index
				// within 0..Count-1; detach needs the remembered pick.
				addStatusId = status[Random.Range(0, status.Count)];
				target.addStatus(releaser, addStatusId, null);
			}
		}
		
		public override void detach(Army target) {
			target.removeStatus(addStatusId);
			addStatusId = -1;
		}

		public static AddStatus CreateObject(List<int> args) {
			return new AddStatus(args[0], args[1], args[2], args[3]);
		}
	}

}
