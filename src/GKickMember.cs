/*
 * Caches the parts of one member entry in Awake: the head frame and picture, an m_selected marker
 * and seven text objects, all direct children of this transform. txt_fuTuan, txt_jingYing and
 * txt_tuanYuan are separate objects kept in separate fields, so each has to be shown or hidden on
 * its own.
 */
using UnityEngine;

public class GKickMember : MonoBehaviour
{
	public	GameObject m_headFrame;
	public	GameObject m_headPic;
	public	GameObject m_selected;
	public GameObject txt_fuTuan;
	public GameObject txt_jingYing;
	public GameObject txt_level;
	public GameObject txt_login;
	public GameObject txt_name;
	public GameObject txt_tuanYuan;
	public GameObject txt_zhanli;

    void Awake()
    {
        m_headFrame = transform.Find("m_headFrame").gameObject;
        m_headPic = transform.Find("m_headPic").gameObject;
        m_selected = transform.Find("m_selected").gameObject;
        txt_fuTuan = transform.Find("txt_fuTuan").gameObject;
        txt_jingYing = transform.Find("txt_jingYing").gameObject;
        txt_level = transform.Find("txt_level").gameObject;
        txt_login = transform.Find("txt_login").gameObject;
        txt_name = transform.Find("txt_name").gameObject;
        txt_tuanYuan = transform.Find("txt_tuanYuan").gameObject;
        txt_zhanli = transform.Find("txt_zhanli").gameObject;

    }
}
