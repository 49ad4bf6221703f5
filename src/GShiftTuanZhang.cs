/*
 * Caches references to the seven child objects under "weixuanze" in public fields, so other code
 * can reach them without searching the hierarchy again.
 */
using UnityEngine;

public class GShiftTuanZhang : MonoBehaviour
{
    public GameObject m_headFrame;
    public GameObject m_headPic;
    public GameObject m_selected;
    public GameObject txt_level;
    public GameObject txt_login;
    public GameObject txt_name;
    public GameObject txt_zhanli;

    /// <summary>
    /// Runs once before the component is first used and overwrites any values assigned in the
    /// Inspector. If a path is missing, Find returns null, the .gameObject access throws, and the
    /// fields after it stay unset.
    /// </summary>
    private void Awake()
    {
        m_headFrame = transform.Find("weixuanze/m_headFrame").gameObject;
        m_headPic = transform.Find("weixuanze/m_headPic").gameObject;
        m_selected = transform.Find("weixuanze/m_selected").gameObject;
        txt_level = transform.Find("weixuanze/txt_level").gameObject;
        txt_login = transform.Find("weixuanze/txt_login").gameObject;
        txt_name = transform.Find("weixuanze/txt_name").gameObject;
        txt_zhanli = transform.Find("weixuanze/txt_zhanli").gameObject;

    }
}
