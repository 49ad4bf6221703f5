/*
 * While attached, raises the releaser's percent entry 6 by x for a single skill cast, but only
 * when the releaser's hp is strictly above the skill target's. The afterPerform handler undoes the
 * raise once the cast ends.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect {
	public class AddDamagePercentOnHigherHp:HeroEffect, BeforePerformSkill,AfterPerformSkill{
		private int x;
		/// <summary>
		/// True only between a beforePerform that applied x and the afterPerform that removes it,
		/// so repeated before calls cannot stack the bonus.
		/// </summary>
		private bool changed;
		
		public AddDamagePercentOnHigherHp(int x) {
			this.x = x;
		}

		public override void attach(Army releaser, Army target) {
			changed = false;//之前clear的时候有点特殊修复
			target.regisHandler<BeforePerformSkill>(this);
			target.regisHandler<AfterPerformSkill>(this);
		}
		
		public override void detach(Army target) {
			target.unregisHandler<BeforePerformSkill>(this);
			target.unregisHandler<AfterPerformSkill>(this);
			changed = false;
		}
		
		public void beforePerform(Army releaser, Army target, Skill skill) {
			if (!changed && releaser.getHp() > target.getHp()) {
				releaser.addPercent(6, x);
				changed = true;
			}
		}
		
		public void afterPerform(Army releaser, Army target, Skill skill, bool baoji) {
			if (changed) {
				releaser.addPercent(6, -x);
				changed = false;
			}
		}
		
		public static AddDamagePercentOnHigherHp CreateObject(List<int> args) {
			return new AddDamagePercentOnHigherHp(args[0]);
		}
	}

}
