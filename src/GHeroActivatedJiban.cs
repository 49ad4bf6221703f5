/*
 * Holds the head, name and m_jiban parts of one entry, found by path in Awake; m_jiban is the
 * GJibanInfo that View.AddComponentIfNotExist returns for its child, not that child's GameObject.
 */
using UnityEngine;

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
		m_jiban = View.AddComponentIfNotExist<GJibanInfo>(transform.Find("m_jiban").gameObject);
		m_jiban_bg = transform.Find("m_jiban_bg").gameObject;
		txt_hero_name = transform.Find("txt_hero_name").gameObject;
	}
}
