/*
 * Finds the link button, invalid mark and drop description text among direct children and keeps
 * them in fields.
 */
using UnityEngine;

public class GDropFromInfo: MonoBehaviour
{
    public GameObject btn_link;
    public GameObject m_invalid;
    public GameObject txt_drop_desc;

    void Awake()
    {
        btn_link = transform.Find("btn_link").gameObject;
        m_invalid = transform.Find("m_invalid").gameObject;
        txt_drop_desc = transform.Find("txt_drop_desc").gameObject;
    }
}
