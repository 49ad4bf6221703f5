/*
 * Wires up the cell in Awake: three direct children plus the "m_upgrade_level_rewards" group. That
 * group's four children are kept as GRewardGrid components, and the group itself is kept both as a
 * GameObject and as an array.
 */
using UnityEngine;

public class GUpgradeRewardCell : MonoBehaviour
{
    public GameObject btn_get_upgrade_reward;
    public GRewardGrid m_reward_1;
    public GRewardGrid m_reward_2;
    public GRewardGrid m_reward_3;
    public GRewardGrid m_reward_4;
    public GameObject[] m_upgrade_level_rewards;
    public GameObject m_upgrade_level_rewardsObj;
    public GameObject m_upgrade_reward_received;
    public GameObject txt_upgrade_reward_desc;

    private void Awake()
    {
        btn_get_upgrade_reward = transform.Find("btn_get_upgrade_reward").gameObject;
        // Each reward slot is passed to View.AddComponentIfNotExist and the returned GRewardGrid
        // is kept, so these four fields hold components rather than GameObjects.
        m_reward_1 = View.AddComponentIfNotExist<GRewardGrid>( transform.Find("m_upgrade_level_rewards/m_reward_1").gameObject);
        m_reward_2 = View.AddComponentIfNotExist<GRewardGrid>( transform.Find("m_upgrade_level_rewards/m_reward_2").gameObject);
        m_reward_3 = View.AddComponentIfNotExist<GRewardGrid>( transform.Find("m_upgrade_level_rewards/m_reward_3").gameObject);
        m_reward_4 = View.AddComponentIfNotExist<GRewardGrid>( transform.Find("m_upgrade_level_rewards/m_reward_4").gameObject);
        // The group must carry a UIGameObjectList; if GetComponent finds none, it returns null and
        // reading .objects throws. The field stores the value of that objects member.
        m_upgrade_level_rewards = transform.Find("m_upgrade_level_rewards").gameObject.GetComponent<UIGameObjectList>().objects;

        // The same group is looked up again here to keep the GameObject itself.
        m_upgrade_level_rewardsObj = transform.Find("m_upgrade_level_rewards").gameObject;
        m_upgrade_reward_received = transform.Find("m_upgrade_reward_received").gameObject;
        txt_upgrade_reward_desc = transform.Find("txt_upgrade_reward_desc").gameObject;

    }
}
