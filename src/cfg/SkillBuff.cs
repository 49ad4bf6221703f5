/*
 * Decodes skill buff records from a Share.Octets buffer into static lookups, both by id and in
 * file order. Each record is read in this order: six scalar fields, a count-prefixed list of
 * SkillEffectParams that read their own nested fields, three strings, and a count-prefixed string
 * list.
 */
namespace cfg
{
public class SkillBuff
{
	public const string Path = "cfg.SkillBuff.oc";
	private static System.Collections.Generic.List<SkillBuff> allList;
	public int id;
	public string name;
    public int type;
	public int flag;
    public int priority;
	public int duration;
	public System.Collections.Generic.List<SkillEffectParams> effectParams = new System.Collections.Generic.List<SkillEffectParams>();
	public string resource;
	public string prompt;
	public string atlas;
	public System.Collections.Generic.List<string> sprites = new System.Collections.Generic.List<string>();
	public SkillBuff(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
        type = oc.pop_int();
		flag = oc.pop_int();
        priority = oc.pop_int();
        duration = oc.pop_int();
		int l_effectParams = oc.pop_int();
		// Each SkillEffectParams reads its own id and arg count from oc. The cursor reaches
		// resource only after every nested arg list has been consumed.
		while(0 < l_effectParams--)
		{
			SkillEffectParams ele;
			ele = new SkillEffectParams(oc);
			effectParams.Add(ele);
		}
		resource = oc.pop_string();
		prompt = oc.pop_string();
		atlas = oc.pop_string();
		int l_sprites = oc.pop_int();
		// Same count-then-items layout as effectParams: a count of 2 reads two strings into
		// sprites.
		while(0 < l_sprites--)
		{
			string ele;
			ele = oc.pop_string();
			sprites.Add(ele);
		}
	}

	private static System.Collections.Generic.Dictionary<int, SkillBuff> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, SkillBuff>();
		allList = new System.Collections.Generic.List<SkillBuff>();
		while(!oc.is_empty())
		{
            SkillBuff d = new SkillBuff(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static SkillBuff Get(int key)
	{
        SkillBuff ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, SkillBuff> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<SkillBuff> GetAllList()
	{
		return allList;
	}

}
}
