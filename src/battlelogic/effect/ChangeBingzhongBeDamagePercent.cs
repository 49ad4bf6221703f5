/*
 * While attached, a skill performed on the holder by a releaser of the configured bingzhong lowers
 * the skill target's percent entry 7 by percent. The reduction lasts for that one skill, and
 * afterBePerform restores it.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect {
	public class ChangeBingzhongBeDamagePercent:HeroEffect, BeforeBePerformSkill,AfterBePerformSkill{
		private int bingzhong;
		private int percent;
		/// <summary>
		/// True only between a beforeBePerform that applied the reduction and the afterBePerform
		/// that undoes it. This keeps repeated before calls from stacking a second reduction.
		/// </summary>
		private bool changed;
		
		public ChangeBingzhongBeDamagePercent(int bingzhong, int percent) {
			this.bingzhong = bingzhong;
			this.percent = percent;
		}
		
		public override void attach(Army releaser, Army target) {
			changed = false;//之前clear的时候有点特殊修复
			target.regisHandler<BeforeBePerformSkill>(this);
			target.regisHandler<AfterBePerformSkill>(this);
		}
		
		public override void detach(Army target) {
			target.unregisHandler<BeforeBePerformSkill>(this);
			target.unregisHandler<AfterBePerformSkill>(this);
			changed = false;
		}
		
		public void beforeBePerform(Army releaser, Army target, Skill skill) {
			if (!changed && releaser.getBingzhong() == bingzhong) {
				target.addPercent(7, -percent);
				changed = true;
			}
		}
		
		public void afterBePerform(Army releaser, Army target, Skill skill, bool baoji) {
			if (changed) {
				target.addPercent(7, percent);
				changed = false;
			}
		}
		
		public static ChangeBingzhongBeDamagePercent CreateObject(List<int> args) {
			return new ChangeBingzhongBeDamagePercent(args[0], args[1]);
		}
	}

}
