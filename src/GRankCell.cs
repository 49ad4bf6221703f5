/*
 * Caches a ranking row's children, all under a single wujianglan group. These are the hero frame
 * and picture, the m_myBg and m_otherBg backgrounds, the vip picture, and the level, name, rank,
 * top rank and zhanli texts.
 */
using UnityEngine;

public class GRankCell : MonoBehaviour
{
    public GameObject m_heroFrame = null;

    public GameObject m_heroPic = null;

    public GameObject m_myBg = null;

    public GameObject m_otherBg = null;

    public GameObject m_vipPic = null;

    public GameObject txt_level = null;

    public GameObject txt_name = null;

    public GameObject txt_rank = null;

    public GameObject txt_top_rank = null;

    public GameObject txt_zhanli = null;


    /// <summary>
    /// Every path starts with wujianglan, so renaming that group makes Find return null. The first
    /// .gameObject access then throws, and the later fields stay unset.
    /// </summary>
    private void Awake()
    {
        m_heroFrame = this.transform.Find("wujianglan/m_heroFrame").gameObject;
        m_heroPic = this.transform.Find("wujianglan/m_heroPic").gameObject;
        m_myBg = this.transform.Find("wujianglan/m_myBg").gameObject;
        m_otherBg = this.transform.Find("wujianglan/m_otherBg").gameObject;
        m_vipPic = this.transform.Find("wujianglan/m_vipPic").gameObject;
        txt_level = this.transform.Find("wujianglan/txt_level").gameObject;
        txt_name = this.transform.Find("wujianglan/txt_name").gameObject;
        txt_rank = this.transform.Find("wujianglan/txt_rank").gameObject;
        txt_top_rank = this.transform.Find("wujianglan/txt_top_rank").gameObject;
        txt_zhanli = this.transform.Find("wujianglan/txt_zhanli").gameObject;
    }
}
