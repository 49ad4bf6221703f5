/*
 * Holds the parts of one hero card, each a direct child found by name in Awake, which overwrites
 * any inspector value in these public fields.
 */
using UnityEngine;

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
		// m_stars and m_starsObj read the same child: the first is the objects array of its
		// UIGameObjectList, the second is the child itself.
		m_stars = transform.Find("m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_stars").gameObject;
		txt_cardName = transform.Find("txt_cardName").gameObject;
		txt_level = transform.Find("txt_level").gameObject;
	}
}
