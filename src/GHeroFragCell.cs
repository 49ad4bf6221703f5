/*
 * Holds one cell of five hero fragment grids under m_hero_frag_grids, found in Awake. Each
 * grp_hero_frag field is the GHeroFragGrid that View.AddComponentIfNotExist returns for that
 * child, while m_hero_frag_grids is the objects array of the UIGameObjectList on their parent.
 */
using UnityEngine;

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
		grp_hero_frag_1 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_1").gameObject);
		grp_hero_frag_2 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_2").gameObject);
		grp_hero_frag_3 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_3").gameObject);
		grp_hero_frag_4 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_4").gameObject);
		grp_hero_frag_5 = View.AddComponentIfNotExist<GHeroFragGrid>(transform.Find("m_hero_frag_grids/grp_hero_frag_5").gameObject);
		// The array comes from the list component and is not built from the five fields above, so
		// its order and length follow whatever that UIGameObjectList holds.
		m_hero_frag_grids = transform.Find("m_hero_frag_grids").gameObject.GetComponent<UIGameObjectList>().objects;
		m_hero_frag_gridsObj = transform.Find("m_hero_frag_grids").gameObject;
	}
}
