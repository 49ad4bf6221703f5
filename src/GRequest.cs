/*
 * Resolves the parts of a friend request entry under m_friend: the accept and reject buttons, plus
 * the same head, frame, level, name, time and zhanli paths that GMyFriend uses.
 */
using UnityEngine;

public class GRequest : MonoBehaviour
{
    public GameObject btn_accept = null;

    public GameObject btn_reject = null;

    public GameObject m_friend = null;

    public GameObject m_head = null;

    public GameObject m_headFrame = null;

    public GameObject m_level = null;

    public GameObject m_name = null;

    public GameObject txt_time = null;

    public GameObject txt_zhanli = null;


    /// <summary>
    /// These fields are set only once Awake runs. Unity runs it when the object is first active, so
    /// an entry created inactive keeps null fields until it is activated.
    /// </summary>
    private void Awake()
    {
        btn_accept = this.transform.Find("m_friend/btn_accept").gameObject;
        btn_reject = this.transform.Find("m_friend/btn_reject").gameObject;
        m_friend = this.transform.Find("m_friend").gameObject;
        m_head = this.transform.Find("m_friend/m_head").gameObject;
        m_headFrame = this.transform.Find("m_friend/m_headFrame").gameObject;
        m_level = this.transform.Find("m_friend/level/m_level").gameObject;
        m_name = this.transform.Find("m_friend/name/m_name").gameObject;
        txt_time = this.transform.Find("m_friend/online/txt_time").gameObject;
        txt_zhanli = this.transform.Find("m_friend/zhanli/txt_zhanli").gameObject;
    }
}
