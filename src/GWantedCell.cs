/*
 * Caches seven child objects of this cell in Awake. They are grouped in the hierarchy under
 * "status", "head", "jiangli" and "title", and none of those groups gets a field of its own.
 */
using UnityEngine;

public class GWantedCell : MonoBehaviour
{
    public GameObject btn_get_reward;
    public GameObject m_head_frame;
    public GameObject m_head_icon;
    public GameObject m_received;
    public GameObject txt_reward_amount;
    public GameObject txt_tips;
    public GameObject txt_title;

    private void Awake()
    {
        // Any missing path throws NullReferenceException at .gameObject and leaves the remaining
        // fields unset.
        btn_get_reward = transform.Find("status/btn_get_reward").gameObject;
        m_head_frame = transform.Find("head/m_head_frame").gameObject;
        m_head_icon = transform.Find("head/m_head_icon").gameObject;
        m_received = transform.Find("status/m_received").gameObject;
        txt_reward_amount = transform.Find("jiangli/txt_reward_amount").gameObject;
        txt_tips = transform.Find("status/txt_tips").gameObject;
        txt_title = transform.Find("title/txt_title").gameObject;

    }
}
