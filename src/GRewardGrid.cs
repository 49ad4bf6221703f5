/*
 * Resolves one reward slot's mask, frame, icon, amount and description children. GMissionCell,
 * GNewbieRewardCell and GRechargeRewardCell attach it to each of their four slots through
 * View.AddComponentIfNotExist.
 */
using UnityEngine;

public class GRewardGrid : MonoBehaviour
{
    public GameObject m_frag_mask = null;

    public GameObject m_reward_frame = null;

    public GameObject m_reward_icon = null;

    public GameObject txt_reward_amount = null;

    public GameObject txt_reward_desc = null;


    private void Awake()
    {
        m_frag_mask = this.transform.Find("m_frag_mask").gameObject;
        m_reward_frame = this.transform.Find("m_reward_frame").gameObject;
        m_reward_icon = this.transform.Find("m_reward_icon").gameObject;
        txt_reward_amount = this.transform.Find("txt_reward_amount").gameObject;
        txt_reward_desc = this.transform.Find("txt_reward_desc").gameObject;
    }
}
