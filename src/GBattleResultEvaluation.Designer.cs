using UnityEngine;

public class GBattleResultEvaluation : MonoBehaviour {
	public GameObject m_complete;
	public GameObject m_fail;
	private void Awake() {
		m_complete = transform.Find("m_complete").gameObject;
		m_fail = transform.Find("m_fail").gameObject;
	}
}
