using UnityEngine;

public class GBattleResultRewardCard : MonoBehaviour {
	public GameObject m_bingke;
	public GameObject m_bingzhong;
	public GameObject m_card_bg;
	public GameObject m_card_pic;
	public GameObject m_Data;
	public GameObject m_frame;
	public GameObject m_gold_card_effect;
	public GameObject m_level;
	public GameObject m_silver_card_effect;
	public GameObject[] m_stars;
	public GameObject m_starsObj;
	public GameObject txt_bingke_level;
	public GameObject txt_level;
	public GameObject txt_name;
	private void Awake() {
		m_bingke = transform.Find("m_Data/heroinfo/m_bingke").gameObject;
		m_bingzhong = transform.Find("m_Data/heroinfo/m_bingke/m_bingzhong").gameObject;
		m_card_bg = transform.Find("m_Data/hero/m_card_bg").gameObject;
		m_card_pic = transform.Find("m_Data/hero/m_card_pic").gameObject;
		m_Data = transform.Find("m_Data").gameObject;
		m_frame = transform.Find("m_Data/m_frame").gameObject;
		m_gold_card_effect = transform.Find("m_gold_card_effect").gameObject;
		m_level = transform.Find("m_Data/heroinfo/m_level").gameObject;
		m_silver_card_effect = transform.Find("m_silver_card_effect").gameObject;
		m_stars = transform.Find("m_Data/heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
		m_starsObj = transform.Find("m_Data/heroinfo/m_stars").gameObject;
		txt_bingke_level = transform.Find("m_Data/heroinfo/m_bingke/txt_bingke_level").gameObject;
		txt_level = transform.Find("m_Data/heroinfo/m_level/txt_level").gameObject;
		txt_name = transform.Find("m_Data/heroinfo/txt_name").gameObject;
	}
}
