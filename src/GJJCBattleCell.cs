/*
 * Binds the parts of one list cell in Awake. Every lookup goes through the m_player child, and the
 * text objects sit one level deeper under groups such as level, name, rank and reward. The fields
 * are public, but Awake assigns each one unconditionally, so values set in the Inspector are
 * replaced, and other scripts should read them only after this Awake has run.
 */
using UnityEngine;

public class GJJCBattleCell : MonoBehaviour
{
	public GameObject btn_challenge;
	public GameObject btn_formation;
	public	GameObject m_head;
	public	GameObject m_headFrame;
	public	GameObject m_npc;
	public	GameObject m_otherBg;
	public GameObject m_player;
	public	GameObject m_selfBg;
	public	GameObject txt_level;
	public GameObject txt_money;
	public GameObject txt_name;
	public GameObject txt_rank;
	public GameObject txt_reputation;
	public	GameObject txt_zhanli;

    void Awake()
    {
        // Transform.Find also returns inactive children, so these parts can start hidden and still
        // be bound.
        btn_challenge = transform.Find("m_player/btn_challenge").gameObject;
        btn_formation = transform.Find("m_player/btn_formation").gameObject;
        m_head = transform.Find("m_player/m_head").gameObject;
        m_headFrame = transform.Find("m_player/m_headFrame").gameObject;
        m_npc = transform.Find("m_player/m_npc").gameObject;
        m_otherBg = transform.Find("m_player/m_otherBg").gameObject;
        m_player = transform.Find("m_player").gameObject;
        m_selfBg = transform.Find("m_player/m_selfBg").gameObject;
        txt_level = transform.Find("m_player/level/txt_level").gameObject;
        txt_money = transform.Find("m_player/reward/reward_1/txt_money").gameObject;
        txt_name = transform.Find("m_player/name/txt_name").gameObject;
        txt_rank = transform.Find("m_player/rank/txt_rank").gameObject;
        txt_reputation = transform.Find("m_player/reward/reward_2/txt_reputation").gameObject;
        txt_zhanli = transform.Find("m_player/zhanli/txt_zhanli").gameObject;

    }
}
