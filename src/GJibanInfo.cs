/*
 * Caches two activation markers and two text objects in Awake. txt_jiban_name is nested under an
 * ico child, while the other three are direct children.
 */
using UnityEngine;

public class GJibanInfo : MonoBehaviour
{
	public GameObject m_activated_forever;
	public GameObject m_activated_formation;
	public GameObject txt_jiban_desc;
	public GameObject txt_jiban_name;

    void Awake()
    {
        m_activated_forever = transform.Find("m_activated_forever").gameObject;
        m_activated_formation = transform.Find("m_activated_formation").gameObject;
        txt_jiban_desc = transform.Find("txt_jiban_desc").gameObject;
        txt_jiban_name = transform.Find("ico/txt_jiban_name").gameObject;

    }
}
