/*
 * Holds the child objects of one army entry in a friend list, found by path in Awake so callers
 * use the public fields instead of searching. Every path must exist under this transform:
 * Transform.Find returns null for a missing one, and reading gameObject from it then throws, which
 * stops Awake before the fields after it are set.
 */
using UnityEngine;

public class GFriendArmy : MonoBehaviour
{
	public GameObject ckb_army; //路径：m_amry/ckb_army
	public GameObject grp_Head1; //路径：m_amry/head/grp_Head1
	public GameObject m_amry; //路径：m_amry
	public GameObject m_bingke; //路径：m_amry/leader/bingkeico/m_bingke
	public GameObject m_friendIcon; //路径：m_amry/m_friendIcon
	/// <summary>
	/// m_Head and m_headFrame are both children of grp_Head1, so hiding grp_Head1 hides the two of
	/// them together.
	/// </summary>
	public GameObject m_Head; //路径：m_amry/head/grp_Head1/m_Head
	public GameObject m_headFrame; //路径：m_amry/head/grp_Head1/m_headFrame
	public GameObject m_name; //路径：m_amry/name/m_name
	/// <summary>
	/// m_selected_mark is the only child kept here that sits outside m_amry, so deactivating m_amry
	/// does not hide it.
	/// </summary>
	public GameObject m_selected_mark; //路径：m_selected_mark
	public GameObject m_selectedIcon; //路径：m_amry/m_selectedIcon
	public GameObject m_yuanJunIcon; //路径：m_amry/m_yuanJunIcon
	public GameObject txt_junGongNum; //路径：m_amry/point/txt_junGongNum
	public GameObject txt_level; //路径：m_amry/leader/leader_level/txt_level
	public GameObject txt_name; //路径：m_amry/leader/leader_name/txt_name
	public GameObject txt_power; //路径：m_amry/leader/leader_power/txt_power

	void Awake()
	{
		ckb_army = transform.Find("m_amry/ckb_army").gameObject;
		grp_Head1 = transform.Find("m_amry/head/grp_Head1").gameObject;
		m_amry = transform.Find("m_amry").gameObject;
		m_bingke = transform.Find("m_amry/leader/bingkeico/m_bingke").gameObject;
		m_friendIcon = transform.Find("m_amry/m_friendIcon").gameObject;
		m_Head = transform.Find("m_amry/head/grp_Head1/m_Head").gameObject;
		m_headFrame = transform.Find("m_amry/head/grp_Head1/m_headFrame").gameObject;
		m_name = transform.Find("m_amry/name/m_name").gameObject;
		m_selected_mark = transform.Find("m_selected_mark").gameObject;
		m_selectedIcon = transform.Find("m_amry/m_selectedIcon").gameObject;
		m_yuanJunIcon = transform.Find("m_amry/m_yuanJunIcon").gameObject;
		txt_junGongNum = transform.Find("m_amry/point/txt_junGongNum").gameObject;
		txt_level = transform.Find("m_amry/leader/leader_level/txt_level").gameObject;
		txt_name = transform.Find("m_amry/leader/leader_name/txt_name").gameObject;
		txt_power = transform.Find("m_amry/leader/leader_power/txt_power").gameObject;
	}
}
