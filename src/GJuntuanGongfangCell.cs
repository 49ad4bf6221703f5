/*
 * Caches the parts of one row in Awake, including the rdb_gong and rdb_fang objects and a check
 * mark inside each.
 */
using UnityEngine;

public class GJuntuanGongfangCell : MonoBehaviour
{
	public	GameObject m_bg_self;
	public GameObject m_ck;
	public GameObject m_ck_0;
	public	GameObject m_head;
	public	GameObject m_headFrame;
	public	GameObject m_otherBg;
	public GameObject rdb_fang;
	public GameObject rdb_gong;
	public GameObject txt_level;
	public GameObject txt_name;
	public GameObject txt_zhanli;

    void Awake()
    {
        m_bg_self = transform.Find("m_bg_self").gameObject;
        // Both check marks are named m_ck in the hierarchy. The one under rdb_gong is kept as m_ck
        // and the one under rdb_fang as m_ck_0, so the field name alone does not show which parent
        // it belongs to.
        m_ck = transform.Find("rdb_gong/m_ck").gameObject;
        m_ck_0 = transform.Find("rdb_fang/m_ck").gameObject;
        m_head = transform.Find("m_head").gameObject;
        m_headFrame = transform.Find("m_headFrame").gameObject;
        m_otherBg = transform.Find("m_otherBg").gameObject;
        rdb_fang = transform.Find("rdb_fang").gameObject;
        rdb_gong = transform.Find("rdb_gong").gameObject;
        txt_level = transform.Find("level/txt_level").gameObject;
        txt_name = transform.Find("txt_name").gameObject;
        txt_zhanli = transform.Find("zhanli/txt_zhanli").gameObject;

    }
}
