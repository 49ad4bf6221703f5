/*
 * Awake finds seven direct children of this transform by name and keeps them in the public fields,
 * overwriting anything assigned in the inspector.
 */
using UnityEngine;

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
		// Every name must match a direct child; a miss makes reading gameObject throw and stops
		// the method.
		m_dead = transform.Find("m_dead").gameObject;
		m_exploiting = transform.Find("m_exploiting").gameObject;
		m_frame = transform.Find("m_frame").gameObject;
		m_head = transform.Find("m_head").gameObject;
		m_select = transform.Find("m_select").gameObject;
		txt_level = transform.Find("txt_level").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}
