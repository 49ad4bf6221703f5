/*
 * Applies a main hero skill as a lasting set of effects. Perform gathers matching enemies or
 * friends, backups included, attaches a fresh set of configured effects to each, and records them
 * per army id. Clear detaches every recorded effect and empties the record, and Destroy simply
 * calls Clear.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;
using battlelogic.effect;

namespace battlelogic
{
    public class MainHeroSkill
	{
		private MainHeroSkillCfg skillCfg;
        private Army army = null;
        /// <summary>
        /// Effects attached by Perform, keyed by target army id so Clear can detach them from the
        /// same army. Dictionary.Add throws on a key that is already present, so Clear has to run
        /// before Perform targets the same army again.
        /// </summary>
        private Dictionary<int, List<HeroEffect>> armyId2Effects = new Dictionary<int, List<HeroEffect>>();
		
		public MainHeroSkill(int id, Army army)
		{
			skillCfg = MainHeroSkillCfg.Get(id);
            this.army = army;
		}

		public int Id
		{
			get
			{
				return skillCfg.id;
			}
		}

        public Army getReleaser()
        {
            return this.army;
        }

        public MainHeroSkillCfg getSkillCfg()
        {
            return this.skillCfg;
        }
		
		public void Perform()
		{
            List<Army> targets = new List<Army>();
            // Only targetSelect 0 (enemies) and 6 (friends) pick targets; any other value leaves
            // the list empty and Perform attaches nothing. Both cases take live armies first, then
            // backups.
            switch(skillCfg.targetSelect) {
                case 0: {
                    // 敌军
                    List<Army> enemies = Battle.Instance.getAllEnemy(this.army);
                    foreach (Army enemy in enemies)
                    {
                        if (isMatchTargetBingzhong(enemy))
                        {
                            targets.Add(enemy);
                        }
                    }
                    enemies = Battle.Instance.getEnemyBackups(this.army);
                    foreach (Army enemy in enemies)
                    {
                        if (isMatchTargetBingzhong(enemy))
                        {
                            targets.Add(enemy);
                        }
                    }
                    break;
                }
                case 6: {
                    // 友军
                    List<Army> friends = Battle.Instance.getAllFriends(this.army);
                    foreach (Army friend in friends)
                    {
                        if (isMatchTargetBingzhong(friend))
                        {
                            targets.Add(friend);
                        }
                    }
                    friends = Battle.Instance.getSelfBackups(this.army);
                    foreach (Army friend in friends)
                    {
                        if (isMatchTargetBingzhong(friend))
                        {
                            targets.Add(friend);
                        }
                    }
                    break;
                }
            }
			
			for(int i=0, count=targets.Count; i<count; i++)
			{
				Army target = targets[i];
				List<HeroEffect> addEffects = new List<HeroEffect>();
				foreach(SkillEffectParams p in skillCfg.effectParams)
				{
					HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(p.id, p.args);
					// The target is passed as both releaser and target of each effect.
					effect.attach(target, target);
					addEffects.Add(effect);
				}
				armyId2Effects.Add(target.Id, addEffects);
			}
		}
		
		public void Clear()
        {
            foreach (KeyValuePair<int, List<HeroEffect>> kv in armyId2Effects)
            {
                // Armies are looked up again by id. An id that Battle no longer resolves is
                // skipped, and its effects are dropped with the rest when the dictionary is
                // cleared.
                Army army = Battle.Instance.getArmy(kv.Key);
                if (army == null)
                {
                    continue;
                }
                foreach (HeroEffect e in kv.Value)
                {
                    e.detach(army);
                }
            }
            armyId2Effects.Clear();
		}

        public void Destroy()
        {
            Clear();
        }
        
        public bool isMatchTargetBingzhong(Army army)
        {
            // Target bingzhong 5 matches every army; otherwise HeroMgr checks the army's
            // BingZhongCfg category.
            if (skillCfg.targetBingZhong == 5)
            {
                return true;
            }
            BingZhongCfg bzCfg = BingZhongCfg.Get(army.getBingzhong());
            return Singleton<HeroMgr>.Instance.IfBingzhongMatch(bzCfg.bingZhong, skillCfg.targetBingZhong);
        }

	}

}
