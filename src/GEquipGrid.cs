/*
 * Caches one equipment slot's parts in Awake: icon, frame, fragment and selection marks, a
 * composing effect, and the name and info texts, all direct children of this object. GEquipCell
 * adds this component to each of its four slots.
 */
using UnityEngine;

public class GEquipGrid: MonoBehaviour
{
    public GameObject m_effect_composing;
    public GameObject m_equip_frag;
    public GameObject m_equip_frame;
    public GameObject m_equip_icon;
    public GameObject m_select;
    public GameObject txt_equip_name;
    public GameObject txt_info;

    void Awake()
    {
        m_effect_composing = transform.Find("m_effect_composing").gameObject;
        m_equip_frag = transform.Find("m_equip_frag").gameObject;
        m_equip_frame = transform.Find("m_equip_frame").gameObject;
        m_equip_icon = transform.Find("m_equip_icon").gameObject;
        m_select = transform.Find("m_select").gameObject;
        txt_equip_name = transform.Find("txt_equip_name").gameObject;
        txt_info = transform.Find("txt_info").gameObject;
    }
}
