/*
 * Caches the parts of one entry in Awake: three state markers (m_applied, m_selected and
 * m_unselected), a frame and five text objects, all direct children of this transform. Nothing
 * here switches between the markers; they are only stored for other code to show or hide.
 */
using UnityEngine;

public class GJunTuanInfo : MonoBehaviour
{
	public	GameObject m_applied;
	public	GameObject m_frame;
	public	GameObject m_selected;
	public	GameObject m_unselected;
	public GameObject txt_name;
	public GameObject txt_num;
	public GameObject txt_rank;
	public GameObject txt_tuanZhangName;
	public GameObject txt_zhanli;

    void Awake()
    {
        m_applied = transform.Find("m_applied").gameObject;
        m_frame = transform.Find("m_frame").gameObject;
        m_selected = transform.Find("m_selected").gameObject;
        m_unselected = transform.Find("m_unselected").gameObject;
        txt_name = transform.Find("txt_name").gameObject;
        txt_num = transform.Find("txt_num").gameObject;
        txt_rank = transform.Find("txt_rank").gameObject;
        txt_tuanZhangName = transform.Find("txt_tuanZhangName").gameObject;
        txt_zhanli = transform.Find("txt_zhanli").gameObject;

    }
}
