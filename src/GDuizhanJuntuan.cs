/*
 * Holds the parts of a panel: a member list under scp_members, a m_lunkong object, the name text
 * under juntanming, and a m_roleinfo block with buttons, win and lose marks, the liansheng and
 * zhanli texts, a role head and four hero heads. Children that have their own view classes get
 * them through View.AddComponentIfNotExist and are stored as those types. Everything is looked up
 * once in Awake relative to this object.
 */
using UnityEngine;

public class GDuizhanJuntuan: MonoBehaviour
{
    public GameObject btn_buzhen;
    public GameObject btn_huifu;
    public GameObject btn_liansheng;
    public GJuntuanZhanCell m_cell;
    public GJuntuanDuizhanHeroHead m_head1;
    public GJuntuanDuizhanHeroHead m_head2;
    public GJuntuanDuizhanHeroHead m_head3;
    public GJuntuanDuizhanHeroHead m_head4;
    public GameObject[] m_heads;
    public GameObject m_headsObj;
    public GameObject m_lose;
    public GameObject m_lunkong;
    public GJuntuanDuizhanRoleHead m_roleHead;
    public GameObject m_roleinfo;
    public GameObject m_win;
    public GameObject scp_members;
    public GameObject txt_liansheng;
    public GameObject txt_name;
    public GameObject txt_zhanli;

    void Awake()
    {
        btn_buzhen = transform.Find("m_roleinfo/btn_buzhen").gameObject;
        btn_huifu = transform.Find("m_roleinfo/btn_huifu").gameObject;
        btn_liansheng = transform.Find("m_roleinfo/liansheng/btn_liansheng").gameObject;
        // The member cell is the one child found under scp_members/panel; only it is given a
        // GJuntuanZhanCell here.
        m_cell = View.AddComponentIfNotExist<GJuntuanZhanCell>(transform.Find("scp_members/panel/m_cell").gameObject);
        m_head1 = View.AddComponentIfNotExist<GJuntuanDuizhanHeroHead>(transform.Find("m_roleinfo/m_heads/m_head1").gameObject);
        m_head2 = View.AddComponentIfNotExist<GJuntuanDuizhanHeroHead>(transform.Find("m_roleinfo/m_heads/m_head2").gameObject);
        m_head3 = View.AddComponentIfNotExist<GJuntuanDuizhanHeroHead>(transform.Find("m_roleinfo/m_heads/m_head3").gameObject);
        m_head4 = View.AddComponentIfNotExist<GJuntuanDuizhanHeroHead>(transform.Find("m_roleinfo/m_heads/m_head4").gameObject);
        // The four heads are reachable as typed fields and as the objects array of the
        // UIGameObjectList on m_heads; the array's contents come from that component.
        m_heads = transform.Find("m_roleinfo/m_heads").gameObject.GetComponent<UIGameObjectList>().objects;
        m_headsObj = transform.Find("m_roleinfo/m_heads").gameObject;
        m_lose = transform.Find("m_roleinfo/m_lose").gameObject;
        m_lunkong = transform.Find("m_lunkong").gameObject;
        m_roleHead = View.AddComponentIfNotExist<GJuntuanDuizhanRoleHead>(transform.Find("m_roleinfo/GameObject/m_roleHead").gameObject);
        m_roleinfo = transform.Find("m_roleinfo").gameObject;
        m_win = transform.Find("m_roleinfo/m_win").gameObject;
        scp_members = transform.Find("scp_members").gameObject;
        txt_liansheng = transform.Find("m_roleinfo/liansheng/txt_liansheng").gameObject;
        txt_name = transform.Find("juntanming/txt_name").gameObject;
        txt_zhanli = transform.Find("m_roleinfo/zhanli/txt_zhanli").gameObject;
    }
}
