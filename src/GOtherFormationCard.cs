/*
 * Caches the pieces of a hero card: the card root, its frame, picture, level, name, main skill
 * name, stars and status markers. It also caches an m_hint object that sits beside m_card rather
 * than inside it.
 */
using UnityEngine;

public class GOtherFormationCard : MonoBehaviour
{
    public GameObject m_bingke = null;

    public GameObject m_bingzhong = null;

    public GameObject m_card = null;

    public GameObject m_frame = null;

    public GameObject m_hero_pic = null;

    public GameObject m_hint = null;

    public GameObject m_main_mark = null;

    public GameObject[] m_stars = null;

    public GameObject m_starsObj = null;

    public GameObject txt_level = null;

    public GameObject txt_main_skill_name = null;

    public GameObject txt_name = null;


    private void Awake()
    {
        m_bingke = this.transform.Find("m_card/heroinfo/m_bingke").gameObject;
        // m_bingzhong is nested inside m_bingke, so moving m_bingke in the hierarchy breaks both
        // lookups.
        m_bingzhong = this.transform.Find("m_card/heroinfo/m_bingke/m_bingzhong").gameObject;
        m_card = this.transform.Find("m_card").gameObject;
        m_frame = this.transform.Find("m_card/m_frame").gameObject;
        m_hero_pic = this.transform.Find("m_card/hero/m_hero_pic").gameObject;
        m_hint = this.transform.Find("m_hint").gameObject;
        m_main_mark = this.transform.Find("m_card/heroinfo/status/m_main_mark").gameObject;
        // m_stars takes the object list from the UIGameObjectList on the stars container, while
        // m_starsObj keeps the container itself.
        m_stars = this.transform.Find("m_card/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
        m_starsObj = this.transform.Find("m_card/heroinfo/m_stars").gameObject;
        txt_level = this.transform.Find("m_card/heroinfo/level/txt_level").gameObject;
        txt_main_skill_name = this.transform.Find("m_card/main_skill/txt_main_skill_name").gameObject;
        txt_name = this.transform.Find("m_card/heroinfo/txt_name").gameObject;
    }
}
