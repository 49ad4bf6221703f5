/*
 * Caches a recharge reward row, built the same way as GNewbieRewardCell: a button, a received
 * marker, a description text and four reward slots under m_recharge_rewards. Each slot is wrapped
 * in a GRewardGrid, which resolves the slot's icon, frame and texts.
 */
using UnityEngine;

public class GRechargeRewardCell : MonoBehaviour
{
    public GameObject btn_get_recharge_reward = null;

    public GameObject m_recharge_reward_received = null;

    public GameObject[] m_recharge_rewards = null;

    public GameObject m_recharge_rewardsObj = null;

    public GRewardGrid m_reward_1 = null;

    public GRewardGrid m_reward_2 = null;

    public GRewardGrid m_reward_3 = null;

    public GRewardGrid m_reward_4 = null;

    public GameObject txt_recharge_reward_desc = null;


    /// <summary>
    /// Assignments run in order, so a failed lookup stops the remaining fields from being set.
    /// </summary>
    private void Awake()
    {
        btn_get_recharge_reward = this.transform.Find("btn_get_recharge_reward").gameObject;
        m_recharge_reward_received = this.transform.Find("m_recharge_reward_received").gameObject;
        // Requires a UIGameObjectList on m_recharge_rewards. Its objects array is stored as is,
        // and m_recharge_rewardsObj keeps the container object itself.
        m_recharge_rewards = this.transform.Find("m_recharge_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_recharge_rewardsObj = this.transform.Find("m_recharge_rewards").gameObject;
        m_reward_1 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_recharge_rewards/m_reward_1").gameObject);
        m_reward_2 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_recharge_rewards/m_reward_2").gameObject);
        m_reward_3 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_recharge_rewards/m_reward_3").gameObject);
        m_reward_4 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_recharge_rewards/m_reward_4").gameObject);
        txt_recharge_reward_desc = this.transform.Find("txt_recharge_reward_desc").gameObject;
    }
}
