/*
 * Caches a log row with two result variants under zhuanhuanhou: m_baoji with cost, gain and times
 * texts, and m_putong with only cost and gain texts. Each text is a child of its variant, so
 * toggling m_baoji or m_putong shows or hides its texts together.
 */
using UnityEngine;

public class GDianjinLogCell: MonoBehaviour
{
    public GameObject m_baoji;
    public GameObject m_putong;
    public GameObject txt_last_cost_baoji;
    public GameObject txt_last_cost_putong;
    public GameObject txt_last_get_baoji;
    public GameObject txt_last_get_putong;
    public GameObject txt_times_baoji;

    void Awake()
    {
        m_baoji = transform.Find("zhuanhuanhou/m_baoji").gameObject;
        m_putong = transform.Find("zhuanhuanhou/m_putong").gameObject;
        txt_last_cost_baoji = transform.Find("zhuanhuanhou/m_baoji/txt_last_cost_baoji").gameObject;
        txt_last_cost_putong = transform.Find("zhuanhuanhou/m_putong/txt_last_cost_putong").gameObject;
        txt_last_get_baoji = transform.Find("zhuanhuanhou/m_baoji/txt_last_get_baoji").gameObject;
        txt_last_get_putong = transform.Find("zhuanhuanhou/m_putong/txt_last_get_putong").gameObject;
        txt_times_baoji = transform.Find("zhuanhuanhou/m_baoji/txt_times_baoji").gameObject;
    }
}
