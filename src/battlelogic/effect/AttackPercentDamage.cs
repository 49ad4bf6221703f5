/*
 * One-shot hit that fires on the first skill performed against the holder. It deals damageBase
 * plus the releaser's entry 0 scaled against the target's entry 0, then unregisters itself.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect {
	public sealed class AttackPercentDamage:HeroEffect, BePerformSkill {
		private int damageBase;
		private int factor;
		
		public AttackPercentDamage(int damageBase, int factor) {
			this.damageBase = damageBase;
			this.factor = factor;
		}
		
		public override void attach(Army releaser, Army target) {
			target.regisHandler<BePerformSkill>(this);
		}
		
		public override void detach(Army target) {
			target.unregisHandler<BePerformSkill>(this);
		}
		
		public void bePerform(Army releaser, Army target, Skill skill, bool baoji) {
			int targetValue = target.getValue(0);
			//除0检查
			if (targetValue < 1) {
				targetValue = 1;
			}
			// Integer math: base 50, releaser 200, factor 150 and target 100 give 30000 / 10000 =
			// 3, so 53 damage.
			int damage = damageBase + releaser.getValue(0) * factor / (100 * targetValue);
			target.changeHp(-damage);
			//响应一次就扣除
			detach(target);
		}
		
		public static AttackPercentDamage CreateObject(List<int> args) {
			return new AttackPercentDamage(args[0], args[1]);
		}
	}

}
