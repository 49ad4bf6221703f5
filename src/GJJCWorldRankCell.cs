/*
 * Binds the parts of one ranking entry in Awake, all beneath the m_player child. The layout
 * matches the battle cell, except that btn_info takes the place of btn_challenge and txt_top_rank
 * is added beside txt_rank under the rank group.
 */
using UnityEngine;

public class GJJCWorldRankCell : MonoBehaviour
{
	public GameObject btn_formation;
	public GameObject btn_info;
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
	public GameObject txt_top_rank;
	public	GameObject txt_zhanli;

    void Awake()
    {
        // Each lookup is a path from this transform, so the prefab's child names and nesting must
        // match these strings exactly. A missing child makes Find return null, and the .gameObject
        // access then throws a NullReferenceException.
        btn_formation = transform.Find("m_player/btn_formation").gameObject;
        btn_info = transform.Find("m_player/btn_info").gameObject;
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
        txt_top_rank = transform.Find("m_player/rank/txt_top_rank").gameObject;
        txt_zhanli = transform.Find("m_player/zhanli/txt_zhanli").gameObject;

    }
}
