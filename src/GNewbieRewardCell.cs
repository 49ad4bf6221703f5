/*
 * Caches a newbie reward row: the btn_get_newbie_reward button, a received marker, a description
 * text and four reward slots under m_newbie_rewards. Each slot is wrapped in a GRewardGrid, which
 * resolves the slot's own children.
 */
using UnityEngine;

public class GNewbieRewardCell : MonoBehaviour
{
    public GameObject btn_get_newbie_reward = null;

    public GameObject m_newbie_reward_received = null;

    /// <summary>
    /// Array read from the UIGameObjectList on the m_newbie_rewards container, so that component
    /// must be present. Its contents are whatever that list holds, and the code does not tie them
    /// to the four slots below.
    /// </summary>
    public GameObject[] m_newbie_rewards = null;

    public GameObject m_newbie_rewardsObj = null;

    public GRewardGrid m_reward_1 = null;

    public GRewardGrid m_reward_2 = null;

    public GRewardGrid m_reward_3 = null;

    public GRewardGrid m_reward_4 = null;

    public GameObject txt_newbie_reward_desc = null;


    private void Awake()
    {
        btn_get_newbie_reward = this.transform.Find("btn_get_newbie_reward").gameObject;
        m_newbie_reward_received = this.transform.Find("m_newbie_reward_received").gameObject;
        m_newbie_rewards = this.transform.Find("m_newbie_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_newbie_rewardsObj = this.transform.Find("m_newbie_rewards").gameObject;
        m_reward_1 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_newbie_rewards/m_reward_1").gameObject);
        m_reward_2 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_newbie_rewards/m_reward_2").gameObject);
        m_reward_3 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_newbie_rewards/m_reward_3").gameObject);
        m_reward_4 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_newbie_rewards/m_reward_4").gameObject);
        txt_newbie_reward_desc = this.transform.Find("txt_newbie_reward_desc").gameObject;
    }
}
