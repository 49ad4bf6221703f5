using UnityEngine;

/// <summary>
/// Each field is overwritten in Awake, so anything assigned to these public fields in the Inspector
/// is replaced at load. The path after each field is relative to this object's transform, and
/// renaming or moving that child in the prefab breaks the lookup.
/// </summary>
public class GFormationCard : MonoBehaviour
{
	public GameObject m_bingke; //路径：m_Data/heroinfo/m_bingke
	public GameObject m_Bingzhong; //路径：m_Data/heroinfo/m_bingke/m_Bingzhong
	public GameObject m_Card; //路径：m_Data/hero/m_Card
	public GameObject m_Card_base; //路径：m_Data/hero/m_Card_base
	public GameObject m_Data; //路径：m_Data
	public GameObject m_frame; //路径：m_Data/m_frame
	public GameObject m_Hint; //路径：m_Hint
	public GameObject m_Level; //路径：m_Data/heroinfo/m_Level
	public GameObject m_Main; //路径：m_Data/heroinfo/status/m_Main
	public GameObject[] m_stars; //路径：m_Data/heroinfo/m_stars
	public GameObject m_starsObj; //路径：m_Data/heroinfo/m_stars
	public GameObject txt_level; //路径：m_Data/heroinfo/m_Level/txt_level
	public GameObject txt_major_skill_name; //路径：main_skill/txt_major_skill_name
	public GameObject txt_name; //路径：m_Data/heroinfo/txt_name

	/// <summary>
	/// Awake runs once per instance, before any Start, so game logic may read these fields from
	/// Start onward. Transform.Find returns null when a path does not match, and then reading
	/// .gameObject throws, which stops the rest of this method and leaves the later fields unset.
	/// </summary>
	void Awake()
	{
		// Transform.Find also matches inactive children, so elements that start hidden are still
		// found.
		m_bingke = transform.Find("m_Data/heroinfo/m_bingke").gameObject;
		m_Bingzhong = transform.Find("m_Data/heroinfo/m_bingke/m_Bingzhong").gameObject;
		m_Card = transform.Find("m_Data/hero/m_Card").gameObject;
		m_Card_base = transform.Find("m_Data/hero/m_Card_base").gameObject;
		m_Data = transform.Find("m_Data").gameObject;
		m_frame = transform.Find("m_Data/m_frame").gameObject;
		// m_Hint sits beside m_Data, not inside it, so showing or hiding m_Data leaves the hint as
		// it is.
		m_Hint = transform.Find("m_Hint").gameObject;
		m_Level = transform.Find("m_Data/heroinfo/m_Level").gameObject;
		m_Main = transform.Find("m_Data/heroinfo/status/m_Main").gameObject;
		// The array comes from the UIGameObjectList on the stars node. If that component is
		// missing, GetComponent returns null and reading .objects throws. The field keeps a
		// reference to the array held at this moment, so a later reassignment of objects is not
		// seen here.
		m_stars = transform.Find("m_Data/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		// This looks up the same node as the line above and keeps it whole, so the star row can be
		// shown or hidden as one unit while m_stars addresses single stars.
		m_starsObj = transform.Find("m_Data/heroinfo/m_stars").gameObject;
		txt_level = transform.Find("m_Data/heroinfo/m_Level/txt_level").gameObject;
		// This path is rooted at the card itself, not under m_Data, so it stays outside the m_Data
		// subtree.
		txt_major_skill_name = transform.Find("main_skill/txt_major_skill_name").gameObject;
		txt_name = transform.Find("m_Data/heroinfo/txt_name").gameObject;
	}
}

/// <summary>
/// Every path except m_selected_mark goes through m_amry. The selection mark therefore stays
/// independent of the m_amry subtree.
/// </summary>
public class GFriendArmy : MonoBehaviour
{
	public GameObject ckb_army; //路径：m_amry/ckb_army
	public GameObject grp_Head1; //路径：m_amry/head/grp_Head1
	public GameObject m_amry; //路径：m_amry
	public GameObject m_bingke; //路径：m_amry/leader/bingkeico/m_bingke
	public GameObject m_friendIcon; //路径：m_amry/m_friendIcon
	public GameObject m_Head; //路径：m_amry/head/grp_Head1/m_Head
	public GameObject m_headFrame; //路径：m_amry/head/grp_Head1/m_headFrame
	public GameObject m_name; //路径：m_amry/name/m_name
	public GameObject m_selected_mark; //路径：m_selected_mark
	public GameObject m_selectedIcon; //路径：m_amry/m_selectedIcon
	public GameObject m_yuanJunIcon; //路径：m_amry/m_yuanJunIcon
	public GameObject txt_junGongNum; //路径：m_amry/point/txt_junGongNum
	public GameObject txt_level; //路径：m_amry/leader/leader_level/txt_level
	public GameObject txt_name; //路径：m_amry/leader/leader_name/txt_name
	public GameObject txt_power; //路径：m_amry/leader/leader_power/txt_power

	void Awake()
	{
		ckb_army = transform.Find("m_amry/ckb_army").gameObject;
		grp_Head1 = transform.Find("m_amry/head/grp_Head1").gameObject;
		m_amry = transform.Find("m_amry").gameObject;
		m_bingke = transform.Find("m_amry/leader/bingkeico/m_bingke").gameObject;
		m_friendIcon = transform.Find("m_amry/m_friendIcon").gameObject;
		m_Head = transform.Find("m_amry/head/grp_Head1/m_Head").gameObject;
		m_headFrame = transform.Find("m_amry/head/grp_Head1/m_headFrame").gameObject;
		m_name = transform.Find("m_amry/name/m_name").gameObject;
		// This node is a direct child, outside m_amry.
		m_selected_mark = transform.Find("m_selected_mark").gameObject;
		m_selectedIcon = transform.Find("m_amry/m_selectedIcon").gameObject;
		m_yuanJunIcon = transform.Find("m_amry/m_yuanJunIcon").gameObject;
		txt_junGongNum = transform.Find("m_amry/point/txt_junGongNum").gameObject;
		txt_level = transform.Find("m_amry/leader/leader_level/txt_level").gameObject;
		txt_name = transform.Find("m_amry/leader/leader_name/txt_name").gameObject;
		txt_power = transform.Find("m_amry/leader/leader_power/txt_power").gameObject;
	}
}

/// <summary>
/// Every lookup here passes through grp_wujiangwei, so renaming that one node breaks all of them.
/// </summary>
public class GFriendHero : MonoBehaviour
{
	public GameObject grp_wujiangwei; //路径：grp_wujiangwei
	public GameObject m_bingke; //路径：grp_wujiangwei/heroinfo/m_bingke
	public GameObject m_Bingzhong; //路径：grp_wujiangwei/heroinfo/m_bingke/m_Bingzhong
	public GameObject m_Card; //路径：grp_wujiangwei/hero/m_Card
	public GameObject m_Card_base; //路径：grp_wujiangwei/hero/m_Card_base
	public GameObject m_frame; //路径：grp_wujiangwei/m_frame
	public GameObject m_Level; //路径：grp_wujiangwei/heroinfo/m_Level
	public GameObject[] m_stars; //路径：grp_wujiangwei/heroinfo/m_stars
	public GameObject m_starsObj; //路径：grp_wujiangwei/heroinfo/m_stars
	public GameObject txt_level; //路径：grp_wujiangwei/heroinfo/m_Level/txt_level
	public GameObject txt_name; //路径：grp_wujiangwei/heroinfo/txt_name

	void Awake()
	{
		grp_wujiangwei = transform.Find("grp_wujiangwei").gameObject;
		m_bingke = transform.Find("grp_wujiangwei/heroinfo/m_bingke").gameObject;
		m_Bingzhong = transform.Find("grp_wujiangwei/heroinfo/m_bingke/m_Bingzhong").gameObject;
		m_Card = transform.Find("grp_wujiangwei/hero/m_Card").gameObject;
		m_Card_base = transform.Find("grp_wujiangwei/hero/m_Card_base").gameObject;
		m_frame = transform.Find("grp_wujiangwei/m_frame").gameObject;
		m_Level = transform.Find("grp_wujiangwei/heroinfo/m_Level").gameObject;
		// The same rule applies as for other star lists: the node must carry a UIGameObjectList,
		// or this line throws and txt_level and txt_name stay unset.
		m_stars = transform.Find("grp_wujiangwei/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("grp_wujiangwei/heroinfo/m_stars").gameObject;
		txt_level = transform.Find("grp_wujiangwei/heroinfo/m_Level/txt_level").gameObject;
		txt_name = transform.Find("grp_wujiangwei/heroinfo/txt_name").gameObject;
	}
}

/// <summary>
/// The own row and other rows differ only in which background, m_selfBg or m_otherBg, the caller
/// enables. Both are always looked up.
/// </summary>
public class GFriendRankCell : MonoBehaviour
{
	public GameObject btn_review; //路径：m_friend/btn_review
	public GameObject m_friend; //路径：m_friend
	public GameObject m_head; //路径：m_friend/m_head
	public GameObject m_headFrame; //路径：m_friend/m_headFrame
	public GameObject m_otherBg; //路径：m_friend/m_otherBg
	public GameObject m_selfBg; //路径：m_friend/m_selfBg
	public GameObject txt_level; //路径：m_friend/level/txt_level
	public GameObject txt_money; //路径：m_friend/reward/reward_1/txt_money
	public GameObject txt_name; //路径：m_friend/name/txt_name
	public GameObject txt_rank; //路径：m_friend/rank/txt_rank
	public GameObject txt_reputation; //路径：m_friend/reward/reward_2/txt_reputation
	public GameObject txt_zhanli; //路径：m_friend/zhanli/txt_zhanli

	void Awake()
	{
		btn_review = transform.Find("m_friend/btn_review").gameObject;
		m_friend = transform.Find("m_friend").gameObject;
		m_head = transform.Find("m_friend/m_head").gameObject;
		m_headFrame = transform.Find("m_friend/m_headFrame").gameObject;
		m_otherBg = transform.Find("m_friend/m_otherBg").gameObject;
		m_selfBg = transform.Find("m_friend/m_selfBg").gameObject;
		txt_level = transform.Find("m_friend/level/txt_level").gameObject;
		txt_money = transform.Find("m_friend/reward/reward_1/txt_money").gameObject;
		txt_name = transform.Find("m_friend/name/txt_name").gameObject;
		txt_rank = transform.Find("m_friend/rank/txt_rank").gameObject;
		txt_reputation = transform.Find("m_friend/reward/reward_2/txt_reputation").gameObject;
		txt_zhanli = transform.Find("m_friend/zhanli/txt_zhanli").gameObject;
	}
}

public class GGeneralRewardGrid : MonoBehaviour
{
	public GameObject m_frag_mask; //路径：m_frag_mask
	public GameObject m_reward_frame; //路径：m_reward_frame
	public GameObject m_reward_icon; //路径：m_reward_icon
	public GameObject txt_reward_amount; //路径：txt_reward_amount
	public GameObject txt_reward_desc; //路径：txt_reward_desc

	void Awake()
	{
		m_frag_mask = transform.Find("m_frag_mask").gameObject;
		m_reward_frame = transform.Find("m_reward_frame").gameObject;
		m_reward_icon = transform.Find("m_reward_icon").gameObject;
		txt_reward_amount = transform.Find("txt_reward_amount").gameObject;
		txt_reward_desc = transform.Find("txt_reward_desc").gameObject;
	}
}

/// <summary>
/// Fields ending in _1 are read from the zuocexinxi branch and fields ending in _2 from the
/// youcexinxi branch. The shuzhixinxi index in a path does not match the field suffix, for example
/// txt_rmb_cost_2 lives under shuzhixinxi-3.
/// </summary>
public class GGetJunTuanFuli : MonoBehaviour
{
	public GameObject btn_do_1; //路径：xiace/btn_do_1
	public GameObject btn_do_2; //路径：xiace/btn_do_2
	public GameObject m_time_left; //路径：m_time_left
	public GameObject txt_main_get_1; //路径：zuocexinxi/shuzhixinxi-1/txt_main_get_1
	public GameObject txt_main_get_2; //路径：youcexinxi/shuzhixinxi-1/txt_main_get_2
	public GameObject txt_money_cost_1; //路径：zuocexinxi/shuzhixinxi-2/txt_money_cost_1
	public GameObject txt_rmb_cost_2; //路径：youcexinxi/shuzhixinxi-3/txt_rmb_cost_2
	public GameObject txt_time_left; //路径：m_time_left/txt_time_left
	public GameObject txt_wuzi_cost_1; //路径：zuocexinxi/shuzhixinxi-3/txt_wuzi_cost_1
	public GameObject txt_wuzi_get_2; //路径：youcexinxi/shuzhixinxi-2/txt_wuzi_get_2

	void Awake()
	{
		btn_do_1 = transform.Find("xiace/btn_do_1").gameObject;
		btn_do_2 = transform.Find("xiace/btn_do_2").gameObject;
		m_time_left = transform.Find("m_time_left").gameObject;
		txt_main_get_1 = transform.Find("zuocexinxi/shuzhixinxi-1/txt_main_get_1").gameObject;
		txt_main_get_2 = transform.Find("youcexinxi/shuzhixinxi-1/txt_main_get_2").gameObject;
		txt_money_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-2/txt_money_cost_1").gameObject;
		// The numbered slot differs from the left side, so the paths cannot be derived from each
		// other.
		txt_rmb_cost_2 = transform.Find("youcexinxi/shuzhixinxi-3/txt_rmb_cost_2").gameObject;
		txt_time_left = transform.Find("m_time_left/txt_time_left").gameObject;
		txt_wuzi_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-3/txt_wuzi_cost_1").gameObject;
		txt_wuzi_get_2 = transform.Find("youcexinxi/shuzhixinxi-2/txt_wuzi_get_2").gameObject;
	}
}

/// <summary>
/// m_jiban is typed as GJibanInfo rather than GameObject. It takes whatever
/// View.AddComponentIfNotExist returns for that child.
/// </summary>
public class GHeroActivatedJiban : MonoBehaviour
{
	public GameObject m_head; //路径：hero/m_head
	public GameObject m_head_frame; //路径：hero/m_head_frame
	public GJibanInfo m_jiban; //路径：m_jiban
	public GameObject m_jiban_bg; //路径：m_jiban_bg
	public GameObject txt_hero_name; //路径：txt_hero_name

	void Awake()
	{
		m_head = transform.Find("hero/m_head").gameObject;
		m_head_frame = transform.Find("hero/m_head_frame").gameObject;
		// The lookup of m_jiban must succeed before the call, or .gameObject throws here and
		// m_jiban_bg and txt_hero_name stay unset.
		m_jiban = View.AddComponentIfNotExist<GJibanInfo>(transform.Find("m_jiban").gameObject);
		m_jiban_bg = transform.Find("m_jiban_bg").gameObject;
		txt_hero_name = transform.Find("txt_hero_name").gameObject;
	}
}

public class GHeroCard : MonoBehaviour
{
	public GameObject m_bingzhong; //路径：m_bingzhong
	public GameObject m_cardFrame; //路径：m_cardFrame
	public GameObject m_cardImg; //路径：m_cardImg
	public GameObject m_inFormation; //路径：m_inFormation
	public GameObject[] m_stars; //路径：m_stars
	public GameObject m_starsObj; //路径：m_stars
	public GameObject txt_cardName; //路径：txt_cardName
	public GameObject txt_level; //路径：txt_level

	void Awake()
	{
		m_bingzhong = transform.Find("m_bingzhong").gameObject;
		m_cardFrame = transform.Find("m_cardFrame").gameObject;
		m_cardImg = transform.Find("m_cardImg").gameObject;
		m_inFormation = transform.Find("m_inFormation").gameObject;
		m_stars = transform.Find("m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_stars").gameObject;
		txt_cardName = transform.Find("txt_cardName").gameObject;
		txt_level = transform.Find("txt_level").gameObject;
	}
}

/// <summary>
/// The five named slots and the m_hero_frag_grids array both read from the same parent node. The
/// named slots hold GHeroFragGrid components, while the array holds the GameObjects listed by
/// UIGameObjectList, so the two can disagree in count or order.
/// </summary>
public class GHeroFragCell : MonoBehaviour
{
	public GHeroFragGrid grp_hero_frag_1; //路径：m_hero_frag_grids/grp_hero_frag_1
	public GHeroFragGrid grp_hero_frag_2; //路径：m_hero_frag_grids/grp_hero_frag_2
	public GHeroFragGrid grp_hero_frag_3; //路径：m_hero_frag_grids/grp_hero_frag_3
	public GHeroFragGrid grp_hero_frag_4; //路径：m_hero_frag_grids/grp_hero_frag_4
	public GHeroFragGrid grp_hero_frag_5; //路径：m_hero_frag_grids/grp_hero_frag_5
	public GameObject[] m_hero_frag_grids; //路径：m_hero_frag_grids
	public GameObject m_hero_frag_gridsObj; //路径：m_hero_frag_grids

	void Awake()
	{
		// The slot numbers run from 1 to 5. A layout with fewer than five grp_hero_frag children
		// throws at the first missing one.
		grp_hero_frag_1 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_1").gameObject);
		grp_hero_frag_2 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_2").gameObject);
		grp_hero_frag_3 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_3").gameObject);
		grp_hero_frag_4 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_4").gameObject);
		grp_hero_frag_5 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_5").gameObject);
		// This array is read after the five slots are set up, so an exception in any slot lookup
		// above leaves it null.
		m_hero_frag_grids = transform.Find("m_hero_frag_grids").gameObject.GetComponent<UIGameObjectList>().objects;
		m_hero_frag_gridsObj = transform.Find("m_hero_frag_grids").gameObject;
	}
}

/// <summary>
/// This grid is also used as a child component of GHeroFragCell, so its Awake fills these fields
/// only when its own GameObject wakes.
/// </summary>
public class GHeroFragGrid : MonoBehaviour
{
	public GameObject btn_compose; //路径：btn_compose
	public GameObject btn_drop_from; //路径：btn_drop_from
	public GameObject m_effect_composing; //路径：m_effect_composing
	public GameObject m_icon; //路径：m_icon
	public GameObject m_item_frame; //路径：m_icon/m_item_frame
	public GameObject m_item_icon; //路径：m_icon/m_item_icon
	public GameObject txt_item_name; //路径：Object_Name/txt_item_name
	public GameObject txt_item_num; //路径：Object_Shuliang/txt_item_num

	void Awake()
	{
		btn_compose = transform.Find("btn_compose").gameObject;
		btn_drop_from = transform.Find("btn_drop_from").gameObject;
		m_effect_composing = transform.Find("m_effect_composing").gameObject;
		m_icon = transform.Find("m_icon").gameObject;
		// m_item_frame and m_item_icon sit under m_icon, so hiding m_icon also hides both of them.
		m_item_frame = transform.Find("m_icon/m_item_frame").gameObject;
		m_item_icon = transform.Find("m_icon/m_item_icon").gameObject;
		// The name and count text sit under the containers Object_Name and Object_Shuliang, which
		// are not stored.
		txt_item_name = transform.Find("Object_Name/txt_item_name").gameObject;
		txt_item_num = transform.Find("Object_Shuliang/txt_item_num").gameObject;
	}
}

public class GHeroHead : MonoBehaviour
{
	public GameObject m_bg; //路径：m_bg
	public GameObject m_headFrame; //路径：Head/m_headFrame
	public GameObject m_headImg; //路径：Head/m_headImg
	public GameObject m_inFormation; //路径：Head/m_inFormation
	public GameObject m_lockMark; //路径：Head/m_lockMark
	public GameObject txt_level; //路径：Head/txt_level
	public GameObject txt_name; //路径：Head/txt_name

	void Awake()
	{
		m_bg = transform.Find("m_bg").gameObject;
		m_headFrame = transform.Find("Head/m_headFrame").gameObject;
		m_headImg = transform.Find("Head/m_headImg").gameObject;
		m_inFormation = transform.Find("Head/m_inFormation").gameObject;
		m_lockMark = transform.Find("Head/m_lockMark").gameObject;
		txt_level = transform.Find("Head/txt_level").gameObject;
		txt_name = transform.Find("Head/txt_name").gameObject;
	}
}

/// <summary>
/// Level, bingkeico and hero are plain containers. Only their children are kept.
/// </summary>
public class GHeroInfoCard : MonoBehaviour
{
	public GameObject m_bingzhong; //路径：bingkeico/m_bingzhong
	public GameObject m_card_bg; //路径：hero/m_card_bg
	public GameObject m_card_frame; //路径：hero/m_card_frame
	public GameObject m_card_pic; //路径：hero/m_card_pic
	public GameObject[] m_stars; //路径：m_stars
	public GameObject m_starsObj; //路径：m_stars
	public GameObject txt_bingke_level; //路径：bingkeico/txt_bingke_level
	public GameObject txt_level; //路径：Level/txt_level
	public GameObject txt_name; //路径：txt_name

	void Awake()
	{
		m_bingzhong = transform.Find("bingkeico/m_bingzhong").gameObject;
		m_card_bg = transform.Find("hero/m_card_bg").gameObject;
		m_card_frame = transform.Find("hero/m_card_frame").gameObject;
		m_card_pic = transform.Find("hero/m_card_pic").gameObject;
		m_stars = transform.Find("m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_stars").gameObject;
		txt_bingke_level = transform.Find("bingkeico/txt_bingke_level").gameObject;
		txt_level = transform.Find("Level/txt_level").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}

public class GHeroInfoJiban : MonoBehaviour
{
	public GameObject m_activated_forever; //路径：jiban/m_activated_forever
	public GameObject m_activated_form; //路径：jiban/m_activated_form
	public GameObject m_base; //路径：ico/m_base
	public GameObject txt_jiban_desc; //路径：jiban/txt_jiban_desc
	public GameObject txt_jiban_name; //路径：ico/txt_jiban_name

	void Awake()
	{
		m_activated_forever = transform.Find("jiban/m_activated_forever").gameObject;
		m_activated_form = transform.Find("jiban/m_activated_form").gameObject;
		m_base = transform.Find("ico/m_base").gameObject;
		txt_jiban_desc = transform.Find("jiban/txt_jiban_desc").gameObject;
		txt_jiban_name = transform.Find("ico/txt_jiban_name").gameObject;
	}
}

public class GHeroInfoSkill : MonoBehaviour
{
	public GameObject m_skill_icon; //路径：ico/m_skill_icon
	public GameObject txt_skill_level; //路径：ico/txt_skill_level
	public GameObject txt_skill_name; //路径：txt_skill_name

	void Awake()
	{
		m_skill_icon = transform.Find("ico/m_skill_icon").gameObject;
		txt_skill_level = transform.Find("ico/txt_skill_level").gameObject;
		txt_skill_name = transform.Find("txt_skill_name").gameObject;
	}
}

/// <summary>
/// m_unlocke_effect is a child of m_lock, so hiding the lock also hides the effect.
/// </summary>
public class GHeroPosUnlock : MonoBehaviour
{
	public GameObject m_lock; //路径：m_lock
	public GameObject m_unlocke_effect; //路径：m_lock/m_unlocke_effect

	void Awake()
	{
		m_lock = transform.Find("m_lock").gameObject;
		m_unlocke_effect = transform.Find("m_lock/m_unlocke_effect").gameObject;
	}
}

public class GHeroPropChange : MonoBehaviour
{
	public GameObject m_arrow; //路径：m_arrow
	public GameObject txt_after; //路径：txt_after
	public GameObject txt_before; //路径：txt_before

	void Awake()
	{
		m_arrow = transform.Find("m_arrow").gameObject;
		txt_after = transform.Find("txt_after").gameObject;
		txt_before = transform.Find("txt_before").gameObject;
	}
}

/// <summary>
/// The stars sit under m_info/heroinfo here, while GHeroResultMaterialCard keeps them directly
/// under m_info. The two prefabs are therefore not interchangeable.
/// </summary>
public class GHeroResultMainCard : MonoBehaviour
{
	public GameObject m_bingzhong; //路径：m_info/heroinfo/bingke/m_bingzhong
	public GameObject m_card_frame; //路径：m_info/m_card_frame
	public GameObject m_card_pic; //路径：m_info/m_card_pic
	public GameObject m_info; //路径：m_info
	public GameObject m_level; //路径：m_info/heroinfo/m_level
	public GameObject[] m_stars; //路径：m_info/heroinfo/m_stars
	public GameObject m_starsObj; //路径：m_info/heroinfo/m_stars
	public GameObject txt_bingke_level; //路径：m_info/heroinfo/bingke/txt_bingke_level
	public GameObject txt_level; //路径：m_info/heroinfo/m_level/txt_level
	public GameObject txt_name; //路径：m_info/heroinfo/txt_name

	void Awake()
	{
		m_bingzhong = transform.Find("m_info/heroinfo/bingke/m_bingzhong").gameObject;
		m_card_frame = transform.Find("m_info/m_card_frame").gameObject;
		m_card_pic = transform.Find("m_info/m_card_pic").gameObject;
		m_info = transform.Find("m_info").gameObject;
		m_level = transform.Find("m_info/heroinfo/m_level").gameObject;
		m_stars = transform.Find("m_info/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_info/heroinfo/m_stars").gameObject;
		txt_bingke_level = transform.Find("m_info/heroinfo/bingke/txt_bingke_level").gameObject;
		txt_level = transform.Find("m_info/heroinfo/m_level/txt_level").gameObject;
		txt_name = transform.Find("m_info/heroinfo/txt_name").gameObject;
	}
}

/// <summary>
/// The stars are reachable three ways: as five GHeroStar slots, as the m_stars array, and as the
/// m_starsObj node. All three point into m_info/m_stars.
/// </summary>
public class GHeroResultMaterialCard : MonoBehaviour
{
	public GameObject m_bingzhong; //路径：m_info/bingke/m_bingzhong
	public GameObject m_card_frame; //路径：m_card_frame
	public GameObject m_card_pic; //路径：m_card_pic
	public GameObject m_info; //路径：m_info
	public GameObject m_level; //路径：m_info/m_level
	public GHeroStar m_star1; //路径：m_info/m_stars/m_star1
	public GHeroStar m_star2; //路径：m_info/m_stars/m_star2
	public GHeroStar m_star3; //路径：m_info/m_stars/m_star3
	public GHeroStar m_star4; //路径：m_info/m_stars/m_star4
	public GHeroStar m_star5; //路径：m_info/m_stars/m_star5
	public GameObject[] m_stars; //路径：m_info/m_stars
	public GameObject m_starsObj; //路径：m_info/m_stars
	public GameObject txt_bingke_level; //路径：m_info/bingke/txt_bingke_level
	public GameObject txt_level; //路径：m_info/m_level/txt_level
	public GameObject txt_name; //路径：m_info/txt_name

	void Awake()
	{
		m_bingzhong = transform.Find("m_info/bingke/m_bingzhong").gameObject;
		m_card_frame = transform.Find("m_card_frame").gameObject;
		m_card_pic = transform.Find("m_card_pic").gameObject;
		m_info = transform.Find("m_info").gameObject;
		m_level = transform.Find("m_info/m_level").gameObject;
		// Star slots are numbered 1 to 5. Each must exist under m_info/m_stars, or the lookup
		// throws before the later stars and the text fields are set.
		m_star1 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star1").gameObject);
		m_star2 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star2").gameObject);
		m_star3 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star3").gameObject);
		m_star4 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star4").gameObject);
		m_star5 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star5").gameObject);
		// This array is filled from the UIGameObjectList on the same parent node that holds the
		// five GHeroStar slots above.
		m_stars = transform.Find("m_info/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_info/m_stars").gameObject;
		txt_bingke_level = transform.Find("m_info/bingke/txt_bingke_level").gameObject;
		txt_level = transform.Find("m_info/m_level/txt_level").gameObject;
		txt_name = transform.Find("m_info/txt_name").gameObject;
	}
}

/// <summary>
/// The one-search cost text txt_need_one sits inside m_search_one_need, while txt_need_ten is a
/// direct child. Hiding m_search_one_need therefore hides only the single cost.
/// </summary>
public class GHeroSearchComfirmBox : MonoBehaviour
{
	public GameObject btn_close_confirm; //路径：btn_close_confirm
	public GameObject btn_one_at_a_time; //路径：button/btn_one_at_a_time
	public GameObject btn_ten_at_a_time; //路径：button/btn_ten_at_a_time
	public GameObject[] m_icons; //路径：m_icons
	public GameObject m_iconsObj; //路径：m_icons
	public GameObject m_search_one_need; //路径：m_search_one_need
	public GameObject m_this_time_free; //路径：m_this_time_free
	public GameObject[] m_titles; //路径：m_titles
	public GameObject m_titlesObj; //路径：m_titles
	public GameObject txt_hint; //路径：txt_hint
	public GameObject txt_need_one; //路径：m_search_one_need/txt_need_one
	public GameObject txt_need_ten; //路径：txt_need_ten
	public GameObject txt_own; //路径：txt_own

	void Awake()
	{
		btn_close_confirm = transform.Find("btn_close_confirm").gameObject;
		btn_one_at_a_time = transform.Find("button/btn_one_at_a_time").gameObject;
		btn_ten_at_a_time = transform.Find("button/btn_ten_at_a_time").gameObject;
		// m_icons and m_titles each need a UIGameObjectList on their node. A missing list throws
		// and leaves every field after it unset.
		m_icons = transform.Find("m_icons").gameObject.GetComponent<UIGameObjectList>().objects;
		m_iconsObj = transform.Find("m_icons").gameObject;
		m_search_one_need = transform.Find("m_search_one_need").gameObject;
		m_this_time_free = transform.Find("m_this_time_free").gameObject;
		// The titles array is read from its own UIGameObjectList, separate from the icon list
		// above.
		m_titles = transform.Find("m_titles").gameObject.GetComponent<UIGameObjectList>().objects;
		m_titlesObj = transform.Find("m_titles").gameObject;
		txt_hint = transform.Find("txt_hint").gameObject;
		txt_need_one = transform.Find("m_search_one_need/txt_need_one").gameObject;
		txt_need_ten = transform.Find("txt_need_ten").gameObject;
		txt_own = transform.Find("txt_own").gameObject;
	}
}

/// <summary>
/// All lookups here are direct children, so the layout has no intermediate containers to keep in
/// sync.
/// </summary>
public class GHeroSelectHead : MonoBehaviour
{
	public GameObject m_dead; //路径：m_dead
	public GameObject m_exploiting; //路径：m_exploiting
	public GameObject m_frame; //路径：m_frame
	public GameObject m_head; //路径：m_head
	public GameObject m_select; //路径：m_select
	public GameObject txt_level; //路径：txt_level
	public GameObject txt_name; //路径：txt_name

	void Awake()
	{
		m_dead = transform.Find("m_dead").gameObject;
		m_exploiting = transform.Find("m_exploiting").gameObject;
		m_frame = transform.Find("m_frame").gameObject;
		m_head = transform.Find("m_head").gameObject;
		m_select = transform.Find("m_select").gameObject;
		txt_level = transform.Find("txt_level").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}
