using UnityEngine;

public class GBattleResultStar : MonoBehaviour {
	public GameObject m_star_effect;
	public GameObject m_star_off;
	public GameObject m_star_on;
	private void Awake() {
		m_star_effect = transform.Find("m_star_effect").gameObject;
		m_star_off = transform.Find("m_star_off").gameObject;
		m_star_on = transform.Find("m_star_on").gameObject;
	}
}
