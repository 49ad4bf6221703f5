/*
 * Caches the parts of a chat message row in Awake: separate background and text objects for self
 * and other messages, the head icon and frame under rectangle_head, the VIP and level markers, and
 * the name and time texts.
 */
using UnityEngine;

public class GChatMessageCell: MonoBehaviour
{
    public GameObject m_bg_other;
    public GameObject m_bg_self;
    public GameObject m_head_frame;
    public GameObject m_head_icon;
    public GameObject m_namebase_other;
    public GameObject m_vip_level;
    public GameObject txt_level;
    public GameObject txt_message_other;
    public GameObject txt_message_self;
    public GameObject txt_role_name;
    public GameObject txt_time;

    void Awake()
    {
        m_bg_other = transform.Find("m_bg_other").gameObject;
        m_bg_self = transform.Find("m_bg_self").gameObject;
        m_head_frame = transform.Find("rectangle_head/m_head_frame").gameObject;
        m_head_icon = transform.Find("rectangle_head/m_head_icon").gameObject;
        m_namebase_other = transform.Find("m_namebase_other").gameObject;
        // The VIP and level objects sit inside vip and level containers; only the inner objects
        // are kept, so those containers are not reachable through this class.
        m_vip_level = transform.Find("vip/m_vip_level").gameObject;
        txt_level = transform.Find("level/txt_level").gameObject;
        txt_message_other = transform.Find("txt_message_other").gameObject;
        txt_message_self = transform.Find("txt_message_self").gameObject;
        txt_role_name = transform.Find("txt_role_name").gameObject;
        txt_time = transform.Find("txt_time").gameObject;
    }
}
