/*
 * Collects the card's child objects into fields in Awake, including a star array taken from a list
 * component on the m_stars node.
 */
using UnityEngine;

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
		// m_stars needs a UIGameObjectList on the stars node, or GetComponent yields null and
		// reading objects throws; the next line keeps the node itself in m_starsObj.
		m_stars = transform.Find("m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_stars").gameObject;
		txt_bingke_level = transform.Find("bingkeico/txt_bingke_level").gameObject;
		txt_level = transform.Find("Level/txt_level").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}
