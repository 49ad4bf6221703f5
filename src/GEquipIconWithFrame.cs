/*
 * Keeps the icon and frame children of an equipment image in fields set during Awake.
 */
using UnityEngine;

public class GEquipIconWithFrame: MonoBehaviour
{
    public GameObject m_equip_frame;
    public GameObject m_equip_icon;

    void Awake()
    {
        m_equip_frame = transform.Find("m_equip_frame").gameObject;
        m_equip_icon = transform.Find("m_equip_icon").gameObject;
    }
}
