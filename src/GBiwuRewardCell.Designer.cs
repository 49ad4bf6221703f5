using UnityEngine;

public class GBiwuRewardCell : MonoBehaviour {
	public GBiwuRewardGrid grp_reward_1;
	public GBiwuRewardGrid grp_reward_2;
	public GBiwuRewardGrid grp_reward_3;
	public GBiwuRewardGrid grp_reward_4;
	public GBiwuRewardGrid grp_reward_5;
	public GameObject[] m_rewards;
	public GameObject m_rewardsObj;
	public GameObject txt_rank_condition;
	private void Awake() {
		grp_reward_1 = View.AddComponentIfNotExist<GBiwuRewardGrid>(transform.Find("m_rewards/grp_reward_1").gameObject);
		grp_reward_2 = View.AddComponentIfNotExist<GBiwuRewardGrid>(transform.Find("m_rewards/grp_reward_2").gameObject);
		grp_reward_3 = View.AddComponentIfNotExist<GBiwuRewardGrid>(transform.Find("m_rewards/grp_reward_3").gameObject);
		grp_reward_4 = View.AddComponentIfNotExist<GBiwuRewardGrid>(transform.Find("m_rewards/grp_reward_4").gameObject);
		grp_reward_5 = View.AddComponentIfNotExist<GBiwuRewardGrid>(transform.Find("m_rewards/grp_reward_5").gameObject);
		m_rewards = transform.Find("m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
		m_rewardsObj = transform.Find("m_rewards").gameObject;
		txt_rank_condition = transform.Find("title/txt_rank_condition").gameObject;
	}
}
