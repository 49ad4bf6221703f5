/*
 * Caches one log entry: the m_result_win and m_result_lost objects, the level, log and role name
 * texts, and the m_be_robbed_goods group. That group holds the m_icon_hunli and m_icon_money icons
 * and the txt_robbed_output text.
 */
using UnityEngine;

public class GRobbedLogCell : MonoBehaviour
{
    public GameObject m_be_robbed_goods = null;

    public GameObject m_icon_hunli = null;

    public GameObject m_icon_money = null;

    public GameObject m_result_lost = null;

    public GameObject m_result_win = null;

    public GameObject txt_level = null;

    public GameObject txt_log = null;

    public GameObject txt_robbed_output = null;

    public GameObject txt_role_name = null;


    /// <summary>
    /// The three lookups under m_be_robbed_goods depend on that group existing. The group itself is
    /// also stored, so it is reachable as one object.
    /// </summary>
    private void Awake()
    {
        m_be_robbed_goods = this.transform.Find("m_be_robbed_goods").gameObject;
        m_icon_hunli = this.transform.Find("m_be_robbed_goods/m_icon_hunli").gameObject;
        m_icon_money = this.transform.Find("m_be_robbed_goods/m_icon_money").gameObject;
        m_result_lost = this.transform.Find("m_result_lost").gameObject;
        m_result_win = this.transform.Find("m_result_win").gameObject;
        txt_level = this.transform.Find("txt_level").gameObject;
        txt_log = this.transform.Find("txt_log").gameObject;
        txt_robbed_output = this.transform.Find("m_be_robbed_goods/txt_robbed_output").gameObject;
        txt_role_name = this.transform.Find("txt_role_name").gameObject;
    }
}
