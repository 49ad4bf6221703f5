/*
 * Caches fifteen objects of this cell once in Awake. Under "m_msg" the hierarchy splits into
 * "m_self" and "m_other" branches, each with its own content text, score text and button. "m_more"
 * sits beside "m_msg" and holds only "btn_more".
 */
using UnityEngine;

public class GheroBBSCell : MonoBehaviour
{
    public GameObject btn_delete;
    public GameObject btn_more;
    public GameObject btn_other_zan;
    public GameObject btn_self_zan;
    public GameObject m_best;
    public GameObject m_more;
    public GameObject m_msg;
    public GameObject m_other;
    public GameObject m_self;
    public GameObject txt_level;
    public GameObject txt_other_content;
    public GameObject txt_other_score;
    public GameObject txt_roleName;
    public GameObject txt_self_content;
    public GameObject txt_self_score;

    private void Awake()
    {
        // Every path is resolved independently from this transform, so it does not matter that
        // parents such as "m_msg" and "m_self" are cached after their children.
        btn_delete = transform.Find("m_msg/m_self/btn_delete").gameObject;
        btn_more = transform.Find("m_more/btn_more").gameObject;
        btn_other_zan = transform.Find("m_msg/m_other/btn_other_zan").gameObject;
        btn_self_zan = transform.Find("m_msg/m_self/btn_self_zan").gameObject;
        m_best = transform.Find("m_msg/m_best").gameObject;
        m_more = transform.Find("m_more").gameObject;
        m_msg = transform.Find("m_msg").gameObject;
        m_other = transform.Find("m_msg/m_other").gameObject;
        m_self = transform.Find("m_msg/m_self").gameObject;
        // The level and role name texts sit in a child literally named "GameObject", which has no
        // field of its own.
        txt_level = transform.Find("m_msg/GameObject/txt_level").gameObject;
        txt_other_content = transform.Find("m_msg/m_other/txt_other_content").gameObject;
        txt_other_score = transform.Find("m_msg/m_other/txt_other_score").gameObject;
        txt_roleName = transform.Find("m_msg/GameObject/txt_roleName").gameObject;
        txt_self_content = transform.Find("m_msg/m_self/txt_self_content").gameObject;
        txt_self_score = transform.Find("m_msg/m_self/txt_self_score").gameObject;

    }
}
