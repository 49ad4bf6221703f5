/*
 * Binds a reward entry: a claim button, a can-not-get mark, a received mark, a description text
 * and four reward slots under m_rewards, each given a GRewardGrid component. The slots are
 * reachable one by one through the typed fields and as a group through m_rewards and m_rewardsObj.
 */
using UnityEngine;

public class GChongzhiSongliRewardCell: MonoBehaviour
{
    public GameObject btn_get_reward;
    public GameObject m_can_not_get;
    public GRewardGrid m_reward_1;
    public GRewardGrid m_reward_2;
    public GRewardGrid m_reward_3;
    public GRewardGrid m_reward_4;
    public GameObject m_reward_received;
    public GameObject[] m_rewards;
    public GameObject m_rewardsObj;
    public GameObject txt_reward_desc;

    void Awake()
    {
        btn_get_reward = transform.Find("btn_get_reward").gameObject;
        m_can_not_get = transform.Find("m_can_not_get").gameObject;
        m_reward_1 = View.AddComponentIfNotExist<GRewardGrid>(transform.Find("m_rewards/m_reward_1").gameObject);
        m_reward_2 = View.AddComponentIfNotExist<GRewardGrid>(transform.Find("m_rewards/m_reward_2").gameObject);
        m_reward_3 = View.AddComponentIfNotExist<GRewardGrid>(transform.Find("m_rewards/m_reward_3").gameObject);
        m_reward_4 = View.AddComponentIfNotExist<GRewardGrid>(transform.Find("m_rewards/m_reward_4").gameObject);
        m_reward_received = transform.Find("m_reward_received").gameObject;
        // The array comes from the UIGameObjectList on m_rewards, which must be present; its order
        // and length are set by that component, not by the four fields above.
        m_rewards = transform.Find("m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("m_rewards").gameObject;
        txt_reward_desc = transform.Find("txt_reward_desc").gameObject;
    }
}
