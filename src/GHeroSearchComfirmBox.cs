/*
 * Finds the box's buttons, texts and groups under this transform in Awake and stores them in
 * fields. m_icons and m_titles are each kept twice: as an array from a list component and as the
 * node itself.
 */
using UnityEngine;

public class GHeroSearchComfirmBox : MonoBehaviour
{
	public GameObject btn_close_confirm; //路径：btn_close_confirm
	public GameObject btn_one_at_a_time; //路径：button/btn_one_at_a_time
	public GameObject btn_ten_at_a_time; //路径：button/btn_ten_at_a_time
	public GameObject[] m_icons; //路径：m_icons
	public GameObject m_iconsObj; //路径：m_icons
	public GameObject m_search_one_need; //路径：m_search_one_need
	public GameObject m_this_time_free; //路径：m_this_time_free
	public GameObject[] m_titles; //路径：m_titles
	public GameObject m_titlesObj; //路径：m_titles
	public GameObject txt_hint; //路径：txt_hint
	public GameObject txt_need_one; //路径：m_search_one_need/txt_need_one
	public GameObject txt_need_ten; //路径：txt_need_ten
	public GameObject txt_own; //路径：txt_own

	void Awake()
	{
		btn_close_confirm = transform.Find("btn_close_confirm").gameObject;
		btn_one_at_a_time = transform.Find("button/btn_one_at_a_time").gameObject;
		btn_ten_at_a_time = transform.Find("button/btn_ten_at_a_time").gameObject;
		// Both m_icons and m_titles need a UIGameObjectList. If either is missing, GetComponent
		// returns null, reading objects throws, and the later fields stay unset.
		m_icons = transform.Find("m_icons").gameObject.GetComponent<UIGameObjectList>().objects;
		m_iconsObj = transform.Find("m_icons").gameObject;
		m_search_one_need = transform.Find("m_search_one_need").gameObject;
		m_this_time_free = transform.Find("m_this_time_free").gameObject;
		m_titles = transform.Find("m_titles").gameObject.GetComponent<UIGameObjectList>().objects;
		m_titlesObj = transform.Find("m_titles").gameObject;
		txt_hint = transform.Find("txt_hint").gameObject;
		// txt_need_one sits inside m_search_one_need, while txt_need_ten is a direct child, so the
		// two need texts are found at different depths.
		txt_need_one = transform.Find("m_search_one_need/txt_need_one").gameObject;
		txt_need_ten = transform.Find("txt_need_ten").gameObject;
		txt_own = transform.Find("txt_own").gameObject;
	}
}
