/*
 * Caches the parts of one hero head in Awake: m_bingzhong, the head frame and picture, pgsb_hp and
 * the level and name texts, all direct children. pgsb_hp is stored as a plain GameObject, so
 * callers fetch whatever component they need from it.
 */
using UnityEngine;

public class GJuntuanDuizhanHeroHead : MonoBehaviour
{
	public GameObject m_bingzhong;
	public	GameObject m_head_frame;
	public	GameObject m_head_pic;
	public GameObject pgsb_hp;
	public GameObject txt_hero_level;
	public GameObject txt_hero_name;

    void Awake()
    {
        m_bingzhong = transform.Find("m_bingzhong").gameObject;
        m_head_frame = transform.Find("m_head_frame").gameObject;
        m_head_pic = transform.Find("m_head_pic").gameObject;
        pgsb_hp = transform.Find("pgsb_hp").gameObject;
        txt_hero_level = transform.Find("txt_hero_level").gameObject;
        txt_hero_name = transform.Find("txt_hero_name").gameObject;

    }
}
