/*
 * Binds a form entry in Awake: the icon, new and selection marks at the top level, m_set inside
 * set, the level text inside level, and the name text.
 */
using UnityEngine;

public class GFormGrid: MonoBehaviour
{
    public GameObject m_form_icon;
    public GameObject m_new;
    public GameObject m_select;
    public GameObject m_set;
    public GameObject txt_form_level;
    public GameObject txt_form_name;

    void Awake()
    {
        m_form_icon = transform.Find("m_form_icon").gameObject;
        m_new = transform.Find("m_new").gameObject;
        m_select = transform.Find("m_select").gameObject;
        m_set = transform.Find("set/m_set").gameObject;
        txt_form_level = transform.Find("level/txt_form_level").gameObject;
        txt_form_name = transform.Find("txt_form_name").gameObject;
    }
}
