/*
 * Caches five direct children of this entry in Awake and replaces any Inspector assignments, so
 * callers can set the frame, head, plus marker and texts without further lookups.
 */
using UnityEngine;

public class GJiBan : MonoBehaviour
{
	public GameObject m_frame;
	public GameObject m_head;
	public GameObject m_plus;
	public GameObject txt_level;
	public GameObject txt_name;

    void Awake()
    {
        m_frame = transform.Find("m_frame").gameObject;
        m_head = transform.Find("m_head").gameObject;
        m_plus = transform.Find("m_plus").gameObject;
        txt_level = transform.Find("txt_level").gameObject;
        txt_name = transform.Find("txt_name").gameObject;

    }
}
