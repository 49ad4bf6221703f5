using UnityEngine;

public class GBiwuRankCell : MonoBehaviour {
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject txt_level;
	public GameObject txt_name;
	public GameObject txt_rank;
	public GameObject txt_score;
	public GameObject txt_top_rank;
	private void Awake() {
		m_head = transform.Find("head/m_head").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		txt_level = transform.Find("level/txt_level").gameObject;
		txt_name = transform.Find("name/txt_name").gameObject;
		txt_rank = transform.Find("rank/txt_rank").gameObject;
		txt_score = transform.Find("score/txt_score").gameObject;
		txt_top_rank = transform.Find("rank/txt_top_rank").gameObject;
	}
}
