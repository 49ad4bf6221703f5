/*
 * One-shot hit that fires on the first skill performed against the holder. Damage is the square of
 * the releaser's entry 0 over the target's, capped, then scaled by times percent; the handler then
 * removes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;
using cfg;

namespace battlelogic.effect {
	public sealed class AttackTimesDamage:HeroEffect, BePerformSkill {
		private int times;
		
		public AttackTimesDamage(int times) {
			this.times = times;
		}
		
		public override void attach(Army releaser, Army target) {
			target.regisHandler<BePerformSkill>(this);
		}
		
		public override void detach(Army target) {
			target.unregisHandler<BePerformSkill>(this);
		}
		
		public void bePerform(Army releaser, Army target, Skill skill, bool baoji) {
			double releaserAtk = releaser.getValue(0);
			double targetAtk = target.getValue(0);
			if (releaserAtk < 1) {
				releaserAtk = 1;
			}
			//除0检查
			if (targetAtk < 1) {
				targetAtk = 1;
			}
			// Example: releaser 200 and target 100 give 400. That is capped at 200 ×
			// Consts.EFFECT_FACTOR_A, and times 150 then yields 600 if no cap applied.
			double damage = releaserAtk * releaserAtk / targetAtk;
			double atkLimit = releaserAtk * Consts.EFFECT_FACTOR_A;
			//封顶A(最大攻击)
			if (damage > atkLimit) {
				damage = atkLimit;
			}
			int realDamage = (int)(damage * times / 100);
			target.changeHp(-realDamage);
			//响应一次就扣除
			detach(target);
		}
		
		public static AttackTimesDamage CreateObject(List<int> args) {
			return new AttackTimesDamage(args[0]);
		}
	}

}
