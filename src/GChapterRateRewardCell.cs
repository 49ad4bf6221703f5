/*
 * Wires up a star reward entry: the claim button, received mark, star-count text, and three reward
 * groups that each get a GStageRankReward component. The m_rewards node is kept twice, as its
 * object and as the objects array of its UIGameObjectList.
 */
using UnityEngine;

public class GChapterRateRewardCell: MonoBehaviour
{
    public GameObject btn_get_reward;
    public GStageRankReward grp_reward_1;
    public GStageRankReward grp_reward_2;
    public GStageRankReward grp_reward_3;
    public GameObject m_reward_received;
    public GameObject[] m_rewards;
    public GameObject m_rewardsObj;
    public GameObject txt_star_need;

    void Awake()
    {
        btn_get_reward = transform.Find("btn_get_reward").gameObject;
        grp_reward_1 = View.AddComponentIfNotExist<GStageRankReward>(transform.Find("m_rewards/grp_reward_1").gameObject);
        grp_reward_2 = View.AddComponentIfNotExist<GStageRankReward>(transform.Find("m_rewards/grp_reward_2").gameObject);
        grp_reward_3 = View.AddComponentIfNotExist<GStageRankReward>(transform.Find("m_rewards/grp_reward_3").gameObject);
        m_reward_received = transform.Find("m_reward_received").gameObject;
        // Requires a UIGameObjectList on m_rewards; without it GetComponent returns null and
        // reading objects throws.
        m_rewards = transform.Find("m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("m_rewards").gameObject;
        txt_star_need = transform.Find("star/txt_star_need").gameObject;
    }
}
