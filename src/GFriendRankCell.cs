/*
 * Holds the child objects of one row in a friend ranking, each found by path under m_friend in
 * Awake and kept in public fields for the code that fills the row. A missing path makes
 * Transform.Find return null, and Awake then throws at that line.
 */
using UnityEngine;

public class GFriendRankCell : MonoBehaviour
{
	public GameObject btn_review; //路径：m_friend/btn_review
	public GameObject m_friend; //路径：m_friend
	public GameObject m_head; //路径：m_friend/m_head
	public GameObject m_headFrame; //路径：m_friend/m_headFrame
	public GameObject m_otherBg; //路径：m_friend/m_otherBg
	public GameObject m_selfBg; //路径：m_friend/m_selfBg
	public GameObject txt_level; //路径：m_friend/level/txt_level
	public GameObject txt_money; //路径：m_friend/reward/reward_1/txt_money
	public GameObject txt_name; //路径：m_friend/name/txt_name
	public GameObject txt_rank; //路径：m_friend/rank/txt_rank
	public GameObject txt_reputation; //路径：m_friend/reward/reward_2/txt_reputation
	public GameObject txt_zhanli; //路径：m_friend/zhanli/txt_zhanli

	/// <summary>
	/// Every assignment here replaces what the inspector serialized into the public field, and
	/// until this Awake runs on first activation the fields hold only those serialized values.
	/// </summary>
	void Awake()
	{
		btn_review = transform.Find("m_friend/btn_review").gameObject;
		m_friend = transform.Find("m_friend").gameObject;
		m_head = transform.Find("m_friend/m_head").gameObject;
		m_headFrame = transform.Find("m_friend/m_headFrame").gameObject;
		m_otherBg = transform.Find("m_friend/m_otherBg").gameObject;
		m_selfBg = transform.Find("m_friend/m_selfBg").gameObject;
		txt_level = transform.Find("m_friend/level/txt_level").gameObject;
		txt_money = transform.Find("m_friend/reward/reward_1/txt_money").gameObject;
		txt_name = transform.Find("m_friend/name/txt_name").gameObject;
		txt_rank = transform.Find("m_friend/rank/txt_rank").gameObject;
		txt_reputation = transform.Find("m_friend/reward/reward_2/txt_reputation").gameObject;
		txt_zhanli = transform.Find("m_friend/zhanli/txt_zhanli").gameObject;
	}
}
