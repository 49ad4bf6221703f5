using UnityEngine;

public class GAchievementRewardCell : MonoBehaviour {
	public GameObject btn_get_achievement_reward;
	public GameObject m_achievement_completed;
	public GameObject[] m_achievement_ranks;
	public GameObject m_achievement_ranksObj;
	public GRewardGrid m_achievement_reward;
	public GAchievementRank m_rank_1;
	public GAchievementRank m_rank_2;
	public GAchievementRank m_rank_3;
	public GameObject pgsb_achievement_reward;
	public GameObject txt_achievement_desc;
	public GameObject txt_achievement_name;
	public GameObject txt_achievement_progress;
	private void Awake() {
		btn_get_achievement_reward = transform.Find("btn_get_achievement_reward").gameObject;
		m_achievement_completed = transform.Find("m_achievement_completed").gameObject;
		m_achievement_ranks = transform.Find("m_achievement_ranks").gameObject.GetComponent<UIGameObjectList>().objects;
		m_achievement_ranksObj = transform.Find("m_achievement_ranks").gameObject;
		m_achievement_reward = View.AddComponentIfNotExist<GRewardGrid>(transform.Find("m_achievement_reward").gameObject);
		m_rank_1 = View.AddComponentIfNotExist<GAchievementRank>(transform.Find("m_achievement_ranks/m_rank_1").gameObject);
		m_rank_2 = View.AddComponentIfNotExist<GAchievementRank>(transform.Find("m_achievement_ranks/m_rank_2").gameObject);
		m_rank_3 = View.AddComponentIfNotExist<GAchievementRank>(transform.Find("m_achievement_ranks/m_rank_3").gameObject);
		pgsb_achievement_reward = transform.Find("pgsb_achievement_reward").gameObject;
		txt_achievement_desc = transform.Find("txt_achievement_desc").gameObject;
		txt_achievement_name = transform.Find("txt_achievement_name").gameObject;
		txt_achievement_progress = transform.Find("pgsb_achievement_reward/txt_achievement_progress").gameObject;
	}
}
