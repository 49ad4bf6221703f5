/*
 * Base type for skill conditions, plus a name-keyed factory registry. init fills the table;
 * GetCondition then reads a config row by id, finds the factory by the row's clazzName and builds
 * a fresh instance from the row's args.
 */
using UnityEngine;
using System.Collections.Generic;

namespace battlelogic.skillcond {
	public abstract class SkillCondition {
		public abstract bool Tick(Skill skill, BetterList<Army> targets);

		public delegate SkillCondition SkillConditionMaker(List<int> args);

		/// <summary>
		/// Keys are simple type names. A config clazzName missing from this table makes the
		/// dictionary lookup in GetCondition throw KeyNotFoundException.
		/// </summary>
		public static Dictionary<string, SkillConditionMaker> conds = new Dictionary<string, SkillConditionMaker>();
		
		public static void init() {
			RegisAll();
		}
		
		/// <summary>
		/// Call this only after init. Every call builds a new object, so per-instance state such as
		/// TimeCond's deadline starts fresh each time.
		/// </summary>
		public static SkillCondition GetCondition(int id) {
			cfg.SkillConditionCfg config = cfg.SkillConditionCfg.Get(id);
			SkillConditionMaker maker = conds[config.clazzName];
			return maker(config.args);
		}
		
		private static void RegisAll(){
			conds[typeof(TimeCond).Name] = TimeCond.CreateObject;
			conds[typeof(EnemyHaveBuff).Name] = EnemyHaveBuff.CreateObject;
			conds[typeof(EnemyHaveDeBuff).Name] = EnemyHaveDeBuff.CreateObject;
			conds[typeof(EnemyHaveSomeStatus).Name] = EnemyHaveSomeStatus.CreateObject;
			conds[typeof(EnemyHaveStatus).Name] = EnemyHaveStatus.CreateObject;
			conds[typeof(EnemyHpHigh).Name] = EnemyHpHigh.CreateObject;
			conds[typeof(FriendHaveBuff).Name] = FriendHaveBuff.CreateObject;
			conds[typeof(FriendHaveDeBuff).Name] = FriendHaveDeBuff.CreateObject;
			conds[typeof(FriendHaveSomeStatus).Name] = FriendHaveSomeStatus.CreateObject;
			conds[typeof(FriendHaveStatus).Name] = FriendHaveStatus.CreateObject;
			conds[typeof(FriendHpLow).Name] = FriendHpLow.CreateObject;
			conds[typeof(HaveEnemy).Name] = HaveEnemy.CreateObject;
			conds[typeof(HaveFriend).Name] = HaveFriend.CreateObject;
			conds[typeof(SelfHpLow).Name] = SelfHpLow.CreateObject;
            conds[typeof(AllFriendHaveHpLow).Name] = AllFriendHaveHpLow.CreateObject;
		}
	}
	

}
