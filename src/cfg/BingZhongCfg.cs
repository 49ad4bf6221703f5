/*
 * Decodes the largest record in this group: an id, name, an int bingZhong value, combat numbers,
 * and four icon atlas and sprite strings, all read in one fixed sequence. Records go into a
 * dictionary by id and a list in file order for lookup after Load.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BingZhongCfg {
		public const string Path = "cfg.BingZhongCfg.oc";

		private static List<BingZhongCfg> allList;

		public BingZhongCfg(Share.Octets oc)
		{
			// Each pop advances the stream. Reordering or removing any of these lines misaligns
			// this record and every record after it.
			id = oc.pop_int();
			name = oc.pop_string();
			bingZhong = oc.pop_int();
			resource = oc.pop_string();
			attackType = oc.pop_int();
			attackRange = oc.pop_int();
			speed = oc.pop_int();
			shanBi = oc.pop_int();
			baoJi = oc.pop_int();
			normalSkillId = oc.pop_int();
			viewRange = oc.pop_int();
			iconAtlas = oc.pop_string();
			iconSprite = oc.pop_string();
			iconAtlasInBattle = oc.pop_string();
			iconSpriteInBattle = oc.pop_string();
		}
		public int id;
		public string name;
		public int bingZhong;
		public string resource;
		public int attackType;
		public int attackRange;
		public int speed;
		public int shanBi;
		public int baoJi;
		public int normalSkillId;
		public int viewRange;
		public string iconAtlas;
		public string iconSprite;
		public string iconAtlasInBattle;
		public string iconSpriteInBattle;
		private static Dictionary<int, BingZhongCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BingZhongCfg>();
			allList = new List<BingZhongCfg>();
			while (!oc.is_empty())
			{
				var ent = new BingZhongCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		/// <summary>
		/// Returns null for an unknown id rather than throwing, so callers must check the result
		/// before use.
		/// </summary>
		public static BingZhongCfg Get(int key)
		{
			BingZhongCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BingZhongCfg> GetAll()
		{
			return all;
		}

		public static List<BingZhongCfg> GetAllList()
		{
			return allList;
		}

	}

}
