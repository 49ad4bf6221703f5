/*
 * Caches a reward cell's parts in Awake: four objects under the "qita" group, and the "m_reward"
 * child, which is kept as the GRewardGrid returned by View.AddComponentIfNotExist.
 */
using UnityEngine;

public class GXingyunJialinRewardCell : MonoBehaviour
{
    public GameObject btn_get_reward;
    public GameObject m_can_not_get;
    public GRewardGrid m_reward;
    public GameObject m_reward_received;
    public GameObject txt_reward_desc;

    private void Awake()
    {
        btn_get_reward = transform.Find("qita/btn_get_reward").gameObject;
        m_can_not_get = transform.Find("qita/m_can_not_get").gameObject;
        m_reward = View.AddComponentIfNotExist<GRewardGrid>( transform.Find("m_reward").gameObject);
        m_reward_received = transform.Find("qita/m_reward_received").gameObject;
        txt_reward_desc = transform.Find("qita/txt_reward_desc").gameObject;

    }
}
