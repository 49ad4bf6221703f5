/*
 * Caches a role card's parts: an m_lock object beside m_data, and inside m_data the frame, card
 * picture, name, level, star list and the m_bingke and m_main markers.
 */
using UnityEngine;

public class GRoleInfoCard : MonoBehaviour
{
    public GameObject m_bingke = null;

    public GameObject m_bingzhong = null;

    public GameObject m_card_pic = null;

    public GameObject m_data = null;

    public GameObject m_frame = null;

    public GameObject m_level = null;

    public GameObject m_lock = null;

    public GameObject m_main = null;

    public GameObject[] m_stars = null;

    public GameObject m_starsObj = null;

    public GameObject txt_bingke_level = null;

    public GameObject txt_level = null;

    public GameObject txt_name = null;


    private void Awake()
    {
        m_bingke = this.transform.Find("m_data/heroinfo/m_bingke").gameObject;
        // m_bingzhong and txt_bingke_level both sit under m_bingke.
        m_bingzhong = this.transform.Find("m_data/heroinfo/m_bingke/m_bingzhong").gameObject;
        m_card_pic = this.transform.Find("m_data/hero/m_card_pic").gameObject;
        m_data = this.transform.Find("m_data").gameObject;
        m_frame = this.transform.Find("m_data/m_frame").gameObject;
        // m_level is stored and is also the parent of txt_level, so the level group and its text
        // are reachable separately.
        m_level = this.transform.Find("m_data/heroinfo/m_level").gameObject;
        m_lock = this.transform.Find("m_lock").gameObject;
        m_main = this.transform.Find("m_data/heroinfo/status/m_main").gameObject;
        // Requires a UIGameObjectList on the m_stars container. The array comes from that list,
        // and m_starsObj keeps the container itself.
        m_stars = this.transform.Find("m_data/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
        m_starsObj = this.transform.Find("m_data/heroinfo/m_stars").gameObject;
        txt_bingke_level = this.transform.Find("m_data/heroinfo/m_bingke/txt_bingke_level").gameObject;
        txt_level = this.transform.Find("m_data/heroinfo/m_level/txt_level").gameObject;
        txt_name = this.transform.Find("m_data/heroinfo/txt_name").gameObject;
    }
}
