/*
 * Caches five objects of this entry in Awake. "m_background" and "txt_desc" sit inside
 * "m_textFrame", and "txt_lv" sits under a "title" group that has no field.
 */
using UnityEngine;

public class GVipRight : MonoBehaviour
{
    public GameObject m_background;
    public GameObject m_textFrame;
    public GameObject m_titleBackground;
    public GameObject txt_desc;
    public GameObject txt_lv;

    private void Awake()
    {
        m_background = transform.Find("m_textFrame/m_background").gameObject;
        m_textFrame = transform.Find("m_textFrame").gameObject;
        m_titleBackground = transform.Find("m_titleBackground").gameObject;
        txt_desc = transform.Find("m_textFrame/txt_desc").gameObject;
        txt_lv = transform.Find("title/txt_lv").gameObject;

    }
}
