/*
 * Caches the parts of one pairing row in Awake. Two mirrored groups, m_juntuan1 and m_juntuan2,
 * each hold a win marker, a lose marker, a name text and a zhanli text, while btn_guanzhan,
 * m_lunkong and two backgrounds sit at the top level. The numeric suffix on each field matches the
 * group it is found in, so every field ending in 1 lies under m_juntuan1.
 */
using UnityEngine;

public class GJuntuanFenzuCell : MonoBehaviour
{
	public GameObject btn_guanzhan;
	public	GameObject m_bg_other;
	public	GameObject m_bg_self;
	public GameObject m_juntuan1;
	public GameObject m_juntuan2;
	public GameObject m_lose1;
	public GameObject m_lose2;
	public	GameObject m_lunkong;
	public GameObject m_win1;
	public GameObject m_win2;
	public GameObject txt_name1;
	public GameObject txt_name2;
	public GameObject txt_zhanli1;
	public GameObject txt_zhanli2;

    void Awake()
    {
        btn_guanzhan = transform.Find("btn_guanzhan").gameObject;
        m_bg_other = transform.Find("m_bg_other").gameObject;
        m_bg_self = transform.Find("m_bg_self").gameObject;
        m_juntuan1 = transform.Find("m_juntuan1").gameObject;
        m_juntuan2 = transform.Find("m_juntuan2").gameObject;
        m_lose1 = transform.Find("m_juntuan1/m_lose1").gameObject;
        m_lose2 = transform.Find("m_juntuan2/m_lose2").gameObject;
        m_lunkong = transform.Find("m_lunkong").gameObject;
        m_win1 = transform.Find("m_juntuan1/m_win1").gameObject;
        m_win2 = transform.Find("m_juntuan2/m_win2").gameObject;
        txt_name1 = transform.Find("m_juntuan1/name/txt_name1").gameObject;
        txt_name2 = transform.Find("m_juntuan2/name/txt_name2").gameObject;
        // The zhanli texts sit under a parent named shili rather than zhanli, so the path does not
        // follow the field name.
        txt_zhanli1 = transform.Find("m_juntuan1/shili/txt_zhanli1").gameObject;
        txt_zhanli2 = transform.Find("m_juntuan2/shili/txt_zhanli2").gameObject;

    }
}
