/*
 * Holds the child objects of one hero slot shown for a friend, each found by path under
 * grp_wujiangwei when Awake runs. Values set on the public fields in the inspector are overwritten
 * there, and deactivating grp_wujiangwei hides every other child this class keeps.
 */
using UnityEngine;

public class GFriendHero : MonoBehaviour
{
	public GameObject grp_wujiangwei; //路径：grp_wujiangwei
	public GameObject m_bingke; //路径：grp_wujiangwei/heroinfo/m_bingke
	/// <summary>
	/// m_Bingzhong is a child of m_bingke, so hiding m_bingke hides it too.
	/// </summary>
	public GameObject m_Bingzhong; //路径：grp_wujiangwei/heroinfo/m_bingke/m_Bingzhong
	public GameObject m_Card; //路径：grp_wujiangwei/hero/m_Card
	public GameObject m_Card_base; //路径：grp_wujiangwei/hero/m_Card_base
	public GameObject m_frame; //路径：grp_wujiangwei/m_frame
	public GameObject m_Level; //路径：grp_wujiangwei/heroinfo/m_Level
	/// <summary>
	/// m_stars is the objects array of the UIGameObjectList component on the m_stars child, so that
	/// child needs the component; GetComponent otherwise returns null and reading objects from it
	/// throws.
	/// </summary>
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
		m_stars = transform.Find("grp_wujiangwei/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("grp_wujiangwei/heroinfo/m_stars").gameObject;
		txt_level = transform.Find("grp_wujiangwei/heroinfo/m_Level/txt_level").gameObject;
		txt_name = transform.Find("grp_wujiangwei/heroinfo/txt_name").gameObject;
	}
}
