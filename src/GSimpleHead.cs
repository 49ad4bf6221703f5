/*
 * Caches six direct children of a head widget as public fields when Awake runs; every path is a
 * single name, so each lookup checks only immediate children.
 */
using UnityEngine;

public class GSimpleHead : MonoBehaviour
{
    public GameObject m_defaultFrame;
    public GameObject m_head;
    public GameObject m_headFrame;
    public GameObject m_hint;
    public GameObject m_namebg;
    public GameObject txt_heroName;

    private void Awake()
    {
        m_defaultFrame = transform.Find("m_defaultFrame").gameObject;
        m_head = transform.Find("m_head").gameObject;
        m_headFrame = transform.Find("m_headFrame").gameObject;
        m_hint = transform.Find("m_hint").gameObject;
        m_namebg = transform.Find("m_namebg").gameObject;
        txt_heroName = transform.Find("txt_heroName").gameObject;

    }
}
