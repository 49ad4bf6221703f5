/*
 * Decodes MonsterCfg records that mix strings, ints, a counted list of ArmyInfo entries and two
 * counted int lists, all from one byte stream. Load gathers them into an id-keyed dictionary and a
 * file-ordered list.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class MonsterCfg
	{
		public const string Path = "cfg.MonsterCfg.oc";
		
		private static List<MonsterCfg> allList;
		
		public int id;
		public string name;
		public string caption;
		public string monsterName;
		public int difficulty;
		public string desc;
		public int strategySkillId;
		public int chiefPos;
		public List<ArmyInfo> monsterList = new List<ArmyInfo>();
		public int totalTime;
		public int cost;
		public int formId;
		public List<int> backups = new List<int>();
		public int backupsAppearMode;
		public int backupsAppearArg;
		public List<int> scenes = new List<int>();
		
		public MonsterCfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.name = oc.pop_string();
			this.caption = oc.pop_string();
			this.monsterName = oc.pop_string();
			this.difficulty = oc.pop_int();
			this.desc = oc.pop_string();
			this.strategySkillId = oc.pop_int();
			this.chiefPos = oc.pop_int();
			// Fields are read in stream order, not declaration order: totalTime, cost and formId
			// come before monsterList, and the two backup settings come before backups.
			this.totalTime = oc.pop_int();
			this.cost = oc.pop_int();
			this.formId = oc.pop_int();
			{
				var __sizePop_ = oc.pop_int();
				for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
				{
					ArmyInfo __monsterList;
					// ArmyInfo reads its own fields from the same reader, so the count alone does
					// not tell how many bytes this list spans.
					__monsterList = new ArmyInfo(oc);
					this.monsterList.Add(__monsterList);
				}
			}
			this.backupsAppearMode = oc.pop_int();
			this.backupsAppearArg = oc.pop_int();
			{
				var __sizePop_ = oc.pop_int();
				for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
				{
					int __backups;
					__backups = oc.pop_int();
					this.backups.Add(__backups);
				}
			}
			{
				// scenes is the last block of the record; with a count of 0, the record ends right
				// after that count.
				var __sizePop_ = oc.pop_int();
				for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
				{
					int __scenes;
					__scenes = oc.pop_int();
					this.scenes.Add(__scenes);
				}
			}
		}
		
		private static Dictionary<int, MonsterCfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, MonsterCfg>();
			allList = new List<MonsterCfg>();
			while (!os.is_empty())
			{
				// If a constructor throws, Load stops with both collections already assigned and
				// partly filled.
				var t = new MonsterCfg(os);
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static MonsterCfg Get(int key)
		{
			MonsterCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, MonsterCfg> GetAll()
		{
			return all;
		}
		public static List<MonsterCfg> GetAllList()
		{
			return allList;
		}
    }
}
