/*
 * Around each skill the holder performs, if the skill's target has a debuff, adds baseValue to
 * that target's fixed entry valueType for the cast. The afterPerform handler removes it once the
 * cast ends.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect {
	public class ChangeFixedWithDeBuff:HeroEffect, BeforePerformSkill, AfterPerformSkill{
		private int valueType;
		private int baseValue;
		
		/// <summary>
		/// Holds the amount currently applied, or 0 when none; afterPerform subtracts exactly this.
		/// With baseValue 0, nothing is ever applied.
		/// </summary>
		private int changed;
		
		public ChangeFixedWithDeBuff(int valueType, int baseValue) {
			this.valueType = valueType;
			this.baseValue = baseValue;
		}
		
		public override void attach(Army releaser, Army target) {
			target.regisHandler<BeforePerformSkill>(this);
			target.regisHandler<AfterPerformSkill>(this);
		}
		
		public override void detach(Army target) {
			target.unregisHandler<BeforePerformSkill>(this);
			target.unregisHandler<AfterPerformSkill>(this);
		}
		
		public void beforePerform(Army releaser, Army target, Skill skill) {
			if (changed == 0 && target.haveDebuff()) {
				changed = baseValue;
				target.addFixed(valueType, changed);
			}
		}
		
		public void afterPerform(Army releaser, Army target, Skill skill, bool baoji) {
			if (changed != 0) {
				target.addFixed(valueType, -changed);
				changed = 0;
			}
		}

		public static ChangeFixedWithDeBuff CreateObject(List<int> args) {
			return new ChangeFixedWithDeBuff(args[0], args[1]);
		}
	}

}
