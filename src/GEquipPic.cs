/*
 * Finds the base, frame, hint and picture children of an equipment image once in Awake and keeps
 * them in fields.
 */
using UnityEngine;

public class GEquipPic: MonoBehaviour
{
    public GameObject m_base;
    public GameObject m_frame;
    public GameObject m_hint;
    public GameObject m_pic;

    void Awake()
    {
        m_base = transform.Find("m_base").gameObject;
        m_frame = transform.Find("m_frame").gameObject;
        m_hint = transform.Find("m_hint").gameObject;
        m_pic = transform.Find("m_pic").gameObject;
    }
}
