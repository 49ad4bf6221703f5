/*
 * Decodes NpcCfg records, each a run of ints, one string, one boolean and a counted int list, into
 * an id-keyed dictionary and a file-ordered list built by Load.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class NpcCfg
	{
		public const string Path = "cfg.NpcCfg.oc";
		
		private static List<NpcCfg> allList;
		
		public int id;
		public string name;
		public int quality;
		public int modelId;
		public int career;
		public bool gender;
		public int bingLi;
		public int wuLi;
		public int zhiLi;
		public int bingZhongCfgId;
		public int bingKe;
		public List<int> natureSkills = new List<int>();
		public int level;
		public int skillVoiceId;
		public int retreatVoiceId;
		public int backupVoiceId;
		
		public NpcCfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.name = oc.pop_string();
			this.quality = oc.pop_int();
			this.modelId = oc.pop_int();
			this.career = oc.pop_int();
			// gender is the only boolean field, and it is read with pop_boolean at this exact spot
			// in the layout.
			this.gender = oc.pop_boolean();
			this.bingLi = oc.pop_int();
			this.wuLi = oc.pop_int();
			this.zhiLi = oc.pop_int();
			this.bingZhongCfgId = oc.pop_int();
			this.bingKe = oc.pop_int();
			{
				// natureSkills sits in the middle of the record: its count is followed by that
				// many ints, and then come level and the three voice ids.
				var __sizePop_ = oc.pop_int();
				for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
				{
					int __natureSkills;
					__natureSkills = oc.pop_int();
					this.natureSkills.Add(__natureSkills);
				}
			}
			this.level = oc.pop_int();
			this.skillVoiceId = oc.pop_int();
			this.retreatVoiceId = oc.pop_int();
			this.backupVoiceId = oc.pop_int();
		}
		
		private static Dictionary<int, NpcCfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, NpcCfg>();
			allList = new List<NpcCfg>();
			while (!os.is_empty())
			{
				var t = new NpcCfg(os);
				// allList and the dictionary hold the same NpcCfg objects, so a change made
				// through one is seen through the other.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static NpcCfg Get(int key)
		{
			NpcCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, NpcCfg> GetAll()
		{
			return all;
		}
		public static List<NpcCfg> GetAllList()
		{
			return allList;
		}
    }
}
