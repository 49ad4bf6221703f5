/*
 * Holds the labels, buttons and timer of a two-column panel, found by path in Awake and kept in
 * public fields. Fields ending in _1 come from zuocexinxi and those ending in _2 from youcexinxi,
 * while the two btn_do buttons with the same numbers sit together under xiace.
 */
using UnityEngine;

public class GGetJunTuanFuli : MonoBehaviour
{
	public GameObject btn_do_1; //路径：xiace/btn_do_1
	public GameObject btn_do_2; //路径：xiace/btn_do_2
	public GameObject m_time_left; //路径：m_time_left
	/// <summary>
	/// The shuzhixinxi numbers do not line up across the columns: the wuzi label is shuzhixinxi-3
	/// under zuocexinxi but shuzhixinxi-2 under youcexinxi.
	/// </summary>
	public GameObject txt_main_get_1; //路径：zuocexinxi/shuzhixinxi-1/txt_main_get_1
	public GameObject txt_main_get_2; //路径：youcexinxi/shuzhixinxi-1/txt_main_get_2
	public GameObject txt_money_cost_1; //路径：zuocexinxi/shuzhixinxi-2/txt_money_cost_1
	public GameObject txt_rmb_cost_2; //路径：youcexinxi/shuzhixinxi-3/txt_rmb_cost_2
	/// <summary>
	/// txt_time_left is a child of m_time_left, so hiding m_time_left hides the label as well.
	/// </summary>
	public GameObject txt_time_left; //路径：m_time_left/txt_time_left
	public GameObject txt_wuzi_cost_1; //路径：zuocexinxi/shuzhixinxi-3/txt_wuzi_cost_1
	public GameObject txt_wuzi_get_2; //路径：youcexinxi/shuzhixinxi-2/txt_wuzi_get_2

	void Awake()
	{
		btn_do_1 = transform.Find("xiace/btn_do_1").gameObject;
		btn_do_2 = transform.Find("xiace/btn_do_2").gameObject;
		m_time_left = transform.Find("m_time_left").gameObject;
		txt_main_get_1 = transform.Find("zuocexinxi/shuzhixinxi-1/txt_main_get_1").gameObject;
		txt_main_get_2 = transform.Find("youcexinxi/shuzhixinxi-1/txt_main_get_2").gameObject;
		txt_money_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-2/txt_money_cost_1").gameObject;
		txt_rmb_cost_2 = transform.Find("youcexinxi/shuzhixinxi-3/txt_rmb_cost_2").gameObject;
		txt_time_left = transform.Find("m_time_left/txt_time_left").gameObject;
		txt_wuzi_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-3/txt_wuzi_cost_1").gameObject;
		txt_wuzi_get_2 = transform.Find("youcexinxi/shuzhixinxi-2/txt_wuzi_get_2").gameObject;
	}
}
