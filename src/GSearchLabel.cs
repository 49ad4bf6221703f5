/*
 * Caches the parts of a search option under m_toggle: the currency, description and times texts,
 * plus the m_Free and m_free_left_time groups with their txt_free and txt_next_free_left_time
 * texts.
 */
using UnityEngine;

public class GSearchLabel : MonoBehaviour
{
    public GameObject m_Free = null;

    public GameObject m_free_left_time = null;

    public GameObject m_toggle = null;

    public GameObject txt_currency_num = null;

    public GameObject txt_desc = null;

    public GameObject txt_free = null;

    public GameObject txt_next_free_left_time = null;

    public GameObject txt_times = null;


    /// <summary>
    /// Each group and its inner text are stored as separate fields, both resolved by full path from
    /// this object. Find is case sensitive, so m_Free must match the hierarchy exactly.
    /// </summary>
    private void Awake()
    {
        m_Free = this.transform.Find("m_toggle/m_Free").gameObject;
        m_free_left_time = this.transform.Find("m_toggle/m_free_left_time").gameObject;
        m_toggle = this.transform.Find("m_toggle").gameObject;
        txt_currency_num = this.transform.Find("m_toggle/currency/txt_currency_num").gameObject;
        txt_desc = this.transform.Find("m_toggle/info/txt_desc").gameObject;
        txt_free = this.transform.Find("m_toggle/m_Free/txt_free").gameObject;
        txt_next_free_left_time = this.transform.Find("m_toggle/m_free_left_time/txt_next_free_left_time").gameObject;
        txt_times = this.transform.Find("m_toggle/amount/txt_times").gameObject;
    }
}
