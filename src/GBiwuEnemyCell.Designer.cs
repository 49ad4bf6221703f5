using UnityEngine;

public class GBiwuEnemyCell : MonoBehaviour {
	public GameObject btn_challenge;
	public GBiwuHead grp_head_1;
	public GBiwuHead grp_head_2;
	public GBiwuHead grp_head_3;
	public GBiwuHead grp_head_4;
	public GameObject[] m_heads;
	public GameObject m_headsObj;
	public GameObject txt_level;
	public GameObject txt_name;
	public GameObject txt_score_can_get;
	public GameObject txt_zhanli;
	private void Awake() {
		btn_challenge = transform.Find("btn_challenge").gameObject;
		grp_head_1 = View.AddComponentIfNotExist<GBiwuHead>(transform.Find("m_heads/grp_head_1").gameObject);
		grp_head_2 = View.AddComponentIfNotExist<GBiwuHead>(transform.Find("m_heads/grp_head_2").gameObject);
		grp_head_3 = View.AddComponentIfNotExist<GBiwuHead>(transform.Find("m_heads/grp_head_3").gameObject);
		grp_head_4 = View.AddComponentIfNotExist<GBiwuHead>(transform.Find("m_heads/grp_head_4").gameObject);
		m_heads = transform.Find("m_heads").gameObject.GetComponent<UIGameObjectList>().objects;
		m_headsObj = transform.Find("m_heads").gameObject;
		txt_level = transform.Find("level/txt_level").gameObject;
		txt_name = transform.Find("name/txt_name").gameObject;
		txt_score_can_get = transform.Find("reward/txt_score_can_get").gameObject;
		txt_zhanli = transform.Find("zhanli/txt_zhanli").gameObject;
	}
}
