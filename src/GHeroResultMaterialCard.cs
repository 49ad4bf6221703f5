/*
 * Binds the material card's frame, picture and m_info children to fields in Awake. It reaches the
 * star nodes in two ways: each of the five as a GHeroStar, and an array from the list component on
 * their parent.
 */
using UnityEngine;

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
		// Unlike the main card, the frame and picture here are direct children, not under m_info.
		m_card_frame = transform.Find("m_card_frame").gameObject;
		m_card_pic = transform.Find("m_card_pic").gameObject;
		m_info = transform.Find("m_info").gameObject;
		m_level = transform.Find("m_info/m_level").gameObject;
		// Each star field holds the GHeroStar that View.AddComponentIfNotExist returns for its
		// node. The nodes m_star1 to m_star5 must all exist under m_info/m_stars, or Find's null
		// makes the call's argument throw.
		m_star1 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star1").gameObject);
		m_star2 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star2").gameObject);
		m_star3 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star3").gameObject);
		m_star4 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star4").gameObject);
		m_star5 = View.AddComponentIfNotExist<GHeroStar>(transform.Find("m_info/m_stars/m_star5").gameObject);
		// m_stars reads the objects field of the UIGameObjectList on the same parent, so the
		// parent needs that component too.
		m_stars = transform.Find("m_info/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_info/m_stars").gameObject;
		txt_bingke_level = transform.Find("m_info/bingke/txt_bingke_level").gameObject;
		txt_level = transform.Find("m_info/m_level/txt_level").gameObject;
		txt_name = transform.Find("m_info/txt_name").gameObject;
	}
}
