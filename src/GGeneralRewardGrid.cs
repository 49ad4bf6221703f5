/*
 * Holds five direct children of one reward grid cell, found by name in Awake; each name must exist
 * as an immediate child, or Transform.Find returns null and Awake throws.
 */
using UnityEngine;

public class GGeneralRewardGrid : MonoBehaviour
{
	public GameObject m_frag_mask; //路径：m_frag_mask
	public GameObject m_reward_frame; //路径：m_reward_frame
	public GameObject m_reward_icon; //路径：m_reward_icon
	public GameObject txt_reward_amount; //路径：txt_reward_amount
	public GameObject txt_reward_desc; //路径：txt_reward_desc

	void Awake()
	{
		m_frag_mask = transform.Find("m_frag_mask").gameObject;
		m_reward_frame = transform.Find("m_reward_frame").gameObject;
		m_reward_icon = transform.Find("m_reward_icon").gameObject;
		txt_reward_amount = transform.Find("txt_reward_amount").gameObject;
		txt_reward_desc = transform.Find("txt_reward_desc").gameObject;
	}
}
