/*
 * Caches the five children of a stage rank reward entry in public fields when Awake runs; all of
 * them are direct children, so each Find checks only one level.
 */
using UnityEngine;

public class GStageRankReward : MonoBehaviour
{
    public GameObject m_frag_mask;
    public GameObject m_reward_frame;
    public GameObject m_reward_icon;
    public GameObject txt_reward_amount;
    public GameObject txt_reward_desc;

    private void Awake()
    {
        m_frag_mask = transform.Find("m_frag_mask").gameObject;
        m_reward_frame = transform.Find("m_reward_frame").gameObject;
        m_reward_icon = transform.Find("m_reward_icon").gameObject;
        txt_reward_amount = transform.Find("txt_reward_amount").gameObject;
        txt_reward_desc = transform.Find("txt_reward_desc").gameObject;

    }
}
