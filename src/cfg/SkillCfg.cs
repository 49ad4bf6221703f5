/*
 * Holds one skill level read from a Share.Octets buffer in fixed field order, with a
 * count-prefixed list of SkillEffectParams in the middle. Unlike the table classes it has no Path,
 * no static store and no Load. A record exists only where a caller constructs one from a buffer.
 */
namespace cfg
{
public class SkillCfg
{
	public int id;
	public string name;
	public string iconAtlas;
	public string iconSprite;
	public int level;
	public int flag;
	public int nextLevelSkillId;
	public string desc;
	public int skillQuality;
	public System.Collections.Generic.List<SkillEffectParams> effectParams = new System.Collections.Generic.List<SkillEffectParams>();
	public int heroLevel;
	public int upgradeSkillMoney;
	public int zhanliPromote;
	public SkillCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		iconAtlas = oc.pop_string();
		iconSprite = oc.pop_string();
		level = oc.pop_int();
		flag = oc.pop_int();
		nextLevelSkillId = oc.pop_int();
		desc = oc.pop_string();
		skillQuality = oc.pop_int();
		int l_effectParams = oc.pop_int();
		while(0 < l_effectParams--)
		{
			SkillEffectParams ele;
			ele = new SkillEffectParams(oc);
			effectParams.Add(ele);
		}
		heroLevel = oc.pop_int();
		upgradeSkillMoney = oc.pop_int();
		zhanliPromote = oc.pop_int();
	}
}
}
