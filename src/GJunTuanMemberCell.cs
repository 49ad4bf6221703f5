/*
 * Caches the parts of one member row in Awake. The children are grouped by parent: four title
 * markers under title, the hero frame and head under head, and the level, name, login and zhanli
 * texts under their own groups. The two backgrounds sit directly on this transform.
 */
using UnityEngine;

public class GJunTuanMemberCell : MonoBehaviour
{
	public	GameObject m_bg_other;
	public	GameObject m_bg_self;
	public GameObject m_futuanzhang;
	public GameObject m_hero_frame;
	public GameObject m_hero_head;
	public GameObject m_jingying;
	public GameObject m_tuanyuan;
	public GameObject m_tuanzhang;
	public GameObject txt_last_login;
	public GameObject txt_role_level;
	public GameObject txt_role_name;
	public GameObject txt_zhanli;

    void Awake()
    {
        m_bg_other = transform.Find("m_bg_other").gameObject;
        m_bg_self = transform.Find("m_bg_self").gameObject;
        // The four title objects are siblings, so which of them is visible is left to the code
        // that fills this cell.
        m_futuanzhang = transform.Find("title/m_futuanzhang").gameObject;
        m_hero_frame = transform.Find("head/m_hero_frame").gameObject;
        m_hero_head = transform.Find("head/m_hero_head").gameObject;
        m_jingying = transform.Find("title/m_jingying").gameObject;
        m_tuanyuan = transform.Find("title/m_tuanyuan").gameObject;
        m_tuanzhang = transform.Find("title/m_tuanzhang").gameObject;
        txt_last_login = transform.Find("last_login/txt_last_login").gameObject;
        txt_role_level = transform.Find("level_name/txt_role_level").gameObject;
        txt_role_name = transform.Find("level_name/txt_role_name").gameObject;
        txt_zhanli = transform.Find("zhanli/txt_zhanli").gameObject;

    }
}
