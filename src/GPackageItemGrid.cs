/*
 * Resolves one package slot's frame, icon, selection marker, name and count texts from its direct
 * children. GPackageCell attaches it to each of its four slots.
 */
using UnityEngine;

public class GPackageItemGrid : MonoBehaviour
{
    public GameObject m_item_frame = null;

    public GameObject m_item_icon = null;

    public GameObject m_select = null;

    public GameObject txt_item_name = null;

    public GameObject txt_item_num = null;


    /// <summary>
    /// All five children must exist directly under this object.
    /// </summary>
    private void Awake()
    {
        m_item_frame = this.transform.Find("m_item_frame").gameObject;
        m_item_icon = this.transform.Find("m_item_icon").gameObject;
        m_select = this.transform.Find("m_select").gameObject;
        txt_item_name = this.transform.Find("txt_item_name").gameObject;
        txt_item_num = this.transform.Find("txt_item_num").gameObject;
    }
}
