/*
 * Resolves the parts of a friend entry under m_friend into public fields at Awake: the detail
 * button, head, frame, hint markers, level, name, time and zhanli.
 */
using UnityEngine;

public class GMyFriend : MonoBehaviour
{
    public GameObject btn_detail = null;

    public GameObject m_friend = null;

    public GameObject m_head = null;

    public GameObject m_headFrame = null;

    public GameObject m_hint = null;

    public GameObject m_level = null;

    public GameObject m_messageHint = null;

    public GameObject m_name = null;

    public GameObject txt_time = null;

    public GameObject txt_zhanli = null;


    /// <summary>
    /// Several targets sit one level deeper, under the level, name, online and zhanli groups. These
    /// paths must change along with the hierarchy, or Find returns null and the .gameObject access
    /// throws.
    /// </summary>
    private void Awake()
    {
        btn_detail = this.transform.Find("m_friend/btn_detail").gameObject;
        m_friend = this.transform.Find("m_friend").gameObject;
        m_head = this.transform.Find("m_friend/m_head").gameObject;
        m_headFrame = this.transform.Find("m_friend/m_headFrame").gameObject;
        m_hint = this.transform.Find("m_friend/m_hint").gameObject;
        m_level = this.transform.Find("m_friend/level/m_level").gameObject;
        m_messageHint = this.transform.Find("m_friend/m_messageHint").gameObject;
        m_name = this.transform.Find("m_friend/name/m_name").gameObject;
        txt_time = this.transform.Find("m_friend/online/txt_time").gameObject;
        txt_zhanli = this.transform.Find("m_friend/zhanli/txt_zhanli").gameObject;
    }
}
