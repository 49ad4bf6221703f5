/*
 * Caches a reward slot's frame, icon, m_frag_mask and amount text in Awake. GMailInfo binds five
 * of these components, one for each grp_reward child of its m_items list.
 */
using UnityEngine;

public class GMailReward : MonoBehaviour
{
	public GameObject m_frag_mask;
	public GameObject m_reward_frame;
	public GameObject m_reward_icon;
	public GameObject txt_reward_amount;

    void Awake()
    {
        m_frag_mask = transform.Find("m_frag_mask").gameObject;
        m_reward_frame = transform.Find("m_reward_frame").gameObject;
        m_reward_icon = transform.Find("m_reward_icon").gameObject;
        txt_reward_amount = transform.Find("txt_reward_amount").gameObject;

    }
}
