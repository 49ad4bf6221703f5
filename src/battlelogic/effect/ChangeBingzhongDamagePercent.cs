/*
 * While attached, a skill the holder performs against a target of the configured bingzhong lowers
 * that target's percent entry 7 by percent. The reduction lasts for that one skill, and
 * afterPerform adds it back.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect {
	public class ChangeBingzhongDamagePercent:HeroEffect, BeforePerformSkill,AfterPerformSkill{
		private int bingzhong;
		private int percent;
		/// <summary>
		/// True only between a beforePerform that applied the reduction and the afterPerform that
		/// undoes it. This keeps repeated before calls from stacking a second reduction on the same
		/// target.
		/// </summary>
		private bool changed;
		
		public ChangeBingzhongDamagePercent(int bingzhong, int percent) {
			this.bingzhong = bingzhong;
			this.percent = percent;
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
			if (!changed && target.getBingzhong() == bingzhong) {
				//与ChangeBingzhongBeDamagePercent相反
				target.addPercent(7, -percent);
				changed = true;
			}
		}
		
		public void afterPerform(Army releaser, Army target, Skill skill, bool baoji) {
			if (changed) {
				//与ChangeBingzhongBeDamagePercent相反
				target.addPercent(7, percent);
				changed = false;
			}
		}
		
		public static ChangeBingzhongDamagePercent CreateObject(List<int> args) {
			return new ChangeBingzhongDamagePercent(args[0], args[1]);
		}
	}

}
