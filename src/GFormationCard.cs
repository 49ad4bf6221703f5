/*
 * Caches the child objects of one hero card in a formation, so other code reaches them through
 * public fields without searching the hierarchy again. Awake fills every field by path under this
 * transform and replaces whatever the inspector had serialized, so the fields hold these children
 * only once Awake has run, which Unity does when the object is first active.
 */
using UnityEngine;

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
	/// <summary>
	/// m_stars and m_starsObj come from the same child: this one is the objects array of the
	/// UIGameObjectList on it, the other is the child itself.
	/// </summary>
	public GameObject[] m_stars; //路径：m_Data/heroinfo/m_stars
	public GameObject m_starsObj; //路径：m_Data/heroinfo/m_stars
	public GameObject txt_level; //路径：m_Data/heroinfo/m_Level/txt_level
	public GameObject txt_major_skill_name; //路径：main_skill/txt_major_skill_name
	public GameObject txt_name; //路径：m_Data/heroinfo/txt_name

	void Awake()
	{
		m_bingke = transform.Find("m_Data/heroinfo/m_bingke").gameObject;
		m_Bingzhong = transform.Find("m_Data/heroinfo/m_bingke/m_Bingzhong").gameObject;
		m_Card = transform.Find("m_Data/hero/m_Card").gameObject;
		m_Card_base = transform.Find("m_Data/hero/m_Card_base").gameObject;
		m_Data = transform.Find("m_Data").gameObject;
		m_frame = transform.Find("m_Data/m_frame").gameObject;
		m_Hint = transform.Find("m_Hint").gameObject;
		m_Level = transform.Find("m_Data/heroinfo/m_Level").gameObject;
		m_Main = transform.Find("m_Data/heroinfo/status/m_Main").gameObject;
		m_stars = transform.Find("m_Data/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_Data/heroinfo/m_stars").gameObject;
		txt_level = transform.Find("m_Data/heroinfo/m_Level/txt_level").gameObject;
		// txt_major_skill_name lies outside m_Data, as does m_Hint, so deactivating m_Data does
		// not hide either of them.
		txt_major_skill_name = transform.Find("main_skill/txt_major_skill_name").gameObject;
		txt_name = transform.Find("m_Data/heroinfo/txt_name").gameObject;
	}
}
