/*
 * Fills the card's public fields in Awake from children of this transform, most of them under
 * m_info/heroinfo, and keeps the stars both as an array and as their parent node.
 */
using UnityEngine;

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
		// m_info is looked up after children already found through its path; the order does not
		// matter, since each Find starts from this transform.
		m_info = transform.Find("m_info").gameObject;
		m_level = transform.Find("m_info/heroinfo/m_level").gameObject;
		// Needs a UIGameObjectList on the stars node, whose objects field becomes m_stars; without
		// that component this line throws.
		m_stars = transform.Find("m_info/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_info/heroinfo/m_stars").gameObject;
		txt_bingke_level = transform.Find("m_info/heroinfo/bingke/txt_bingke_level").gameObject;
		txt_level = transform.Find("m_info/heroinfo/m_level/txt_level").gameObject;
		txt_name = transform.Find("m_info/heroinfo/txt_name").gameObject;
	}
}
