/*
 * Shifts the target's fixed entry 8 by value. On both attach and detach it queues an
 * AttackRangeChanged message to the battle carrying the army id, its normal skill id and its
 * normal skill range.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.effect {
	public sealed class ChangeAttackRadius:HeroEffect {
		private int value;
		
		public ChangeAttackRadius(int value) {
			this.value = value;
		}

		public override void attach(Army releaser, Army target) {
			target.addFixed(8, value);
			battle.msg.AttackRangeChanged msg = new battle.msg.AttackRangeChanged();
			msg.id = target.Id;
			msg.areaId = target.getNormalSkillId();
			// The range is read after addFixed, so the message reports the state that holds once
			// the change has been applied or removed.
			msg.range = target.getNormalSkill().getSkillRange();
			Singleton<Battle>.Instance.addScript(8, msg);
		}
		
		public override void detach(Army target) {
			target.addFixed(8, -value);
			battle.msg.AttackRangeChanged msg = new battle.msg.AttackRangeChanged();
			msg.id = target.Id;
			msg.areaId = target.getNormalSkillId();
			msg.range = target.getNormalSkill().getSkillRange();
			Singleton<Battle>.Instance.addScript(8, msg);
		}

		public static ChangeAttackRadius CreateObject(List<int> args) {
			return new ChangeAttackRadius(args[0]);
		}
	}

}
