/*
 * Caches the children under m_head into public fields, including the frame, picture, m_main_mark,
 * pgsb_hp, txt_hero_level and txt_hero_name objects, so other scripts can use them without
 * searching the hierarchy again.
 */
using UnityEngine;

public class GMineHead : MonoBehaviour
{
    public GameObject m_bingzhong = null;

    public GameObject m_head = null;

    public GameObject m_head_frame = null;

    public GameObject m_head_pic = null;

    public GameObject m_main_mark = null;

    public GameObject pgsb_hp = null;

    public GameObject txt_hero_level = null;

    public GameObject txt_hero_name = null;


    /// <summary>
    /// Unity calls Awake once, before Start. Each path is resolved relative to this object, and a
    /// missing child makes Find return null, so the .gameObject access throws.
    /// </summary>
    private void Awake()
    {
        m_bingzhong = this.transform.Find("m_head/m_bingzhong").gameObject;
        m_head = this.transform.Find("m_head").gameObject;
        m_head_frame = this.transform.Find("m_head/m_head_frame").gameObject;
        m_head_pic = this.transform.Find("m_head/m_head_pic").gameObject;
        m_main_mark = this.transform.Find("m_head/m_main_mark").gameObject;
        pgsb_hp = this.transform.Find("m_head/pgsb_hp").gameObject;
        txt_hero_level = this.transform.Find("m_head/txt_hero_level").gameObject;
        txt_hero_name = this.transform.Find("m_head/txt_hero_name").gameObject;
    }
}
