using UnityEngine;

public class GAchievementRank : MonoBehaviour {
	public GameObject m_achievement_star_disable;
	public GameObject m_achievement_star_enable;
	private void Awake() {
		m_achievement_star_disable = transform.Find("m_achievement_star_disable").gameObject;
		m_achievement_star_enable = transform.Find("m_achievement_star_enable").gameObject;
	}
}
