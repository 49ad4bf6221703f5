/*
 * Caches six direct children of a role head in Awake, including the m_fang and m_gong markers.
 * GJuntuanZhanCell obtains this component on its m_head child, so there the paths are resolved
 * relative to that child.
 */
using UnityEngine;

public class GJuntuanDuizhanRoleHead : MonoBehaviour
{
	public GameObject m_fang;
	public	GameObject m_gong;
	public	GameObject m_hero_frame;
	public	GameObject m_hero_head;
	public GameObject txt_level;
	public GameObject txt_name;

    void Awake()
    {
        m_fang = transform.Find("m_fang").gameObject;
        m_gong = transform.Find("m_gong").gameObject;
        m_hero_frame = transform.Find("m_hero_frame").gameObject;
        m_hero_head = transform.Find("m_hero_head").gameObject;
        txt_level = transform.Find("txt_level").gameObject;
        txt_name = transform.Find("txt_name").gameObject;

    }
}
