/*
 * Resolves a stage icon's child objects once in Awake and stores them in public fields.
 */
using UnityEngine;

public class GStageIcon : MonoBehaviour
{
    public GameObject m_img;
    public GameObject m_left_fight_count;
    public GameObject m_name;
    public GameObject m_star_1;
    public GameObject m_star_2;
    public GameObject m_star_3;
    public GameObject m_stars;
    public GameObject txt_left_fight_count;
    public GameObject txt_stage_name;

    private void Awake()
    {
        m_img = transform.Find("m_img").gameObject;
        m_left_fight_count = transform.Find("m_left_fight_count").gameObject;
        m_name = transform.Find("m_name").gameObject;
        // The three star objects live inside "m_stars", and that group is also cached on its own,
        // so both the group and each single star can be reached.
        m_star_1 = transform.Find("m_stars/m_star_1").gameObject;
        m_star_2 = transform.Find("m_stars/m_star_2").gameObject;
        m_star_3 = transform.Find("m_stars/m_star_3").gameObject;
        m_stars = transform.Find("m_stars").gameObject;
        // Text objects are nested one level under their matching "m_" parent containers.
        txt_left_fight_count = transform.Find("m_left_fight_count/txt_left_fight_count").gameObject;
        txt_stage_name = transform.Find("m_name/txt_stage_name").gameObject;

    }
}
