/*
 * Finds ten child objects under the weixuanze node when the component wakes and keeps them in
 * public fields, so other code can reach this entry's head, selection mark and text objects
 * without searching again.
 */
using UnityEngine;

public class GChangeJob: MonoBehaviour
{
    public GameObject m_headFrame;
    public GameObject m_headPic;
    public GameObject m_selected;
    public GameObject txt_fuTuanZhang;
    public GameObject txt_jingYing;
    public GameObject txt_level;
    public GameObject txt_login;
    public GameObject txt_name;
    public GameObject txt_tuanYuan;
    public GameObject txt_zhanli;

    /// <summary>
    /// Awake replaces any reference set in the Inspector; if a path is absent, Find yields null and
    /// the .gameObject access throws, leaving the later fields unset.
    /// </summary>
    void Awake()
    {
        m_headFrame = transform.Find("weixuanze/m_headFrame").gameObject;
        m_headPic = transform.Find("weixuanze/m_headPic").gameObject;
        m_selected = transform.Find("weixuanze/m_selected").gameObject;
        txt_fuTuanZhang = transform.Find("weixuanze/txt_fuTuanZhang").gameObject;
        txt_jingYing = transform.Find("weixuanze/txt_jingYing").gameObject;
        txt_level = transform.Find("weixuanze/txt_level").gameObject;
        txt_login = transform.Find("weixuanze/txt_login").gameObject;
        txt_name = transform.Find("weixuanze/txt_name").gameObject;
        txt_tuanYuan = transform.Find("weixuanze/txt_tuanYuan").gameObject;
        txt_zhanli = transform.Find("weixuanze/txt_zhanli").gameObject;
    }
}
