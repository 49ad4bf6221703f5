/*
 * Awake binds a grid cell's child objects to the public fields. It finds each child by its path
 * under this transform, so other code can then set texts, icons and buttons through the fields.
 */
using UnityEngine;

public class GHeroFragGrid : MonoBehaviour
{
	public GameObject btn_compose; //路径：btn_compose
	public GameObject btn_drop_from; //路径：btn_drop_from
	public GameObject m_effect_composing; //路径：m_effect_composing
	public GameObject m_icon; //路径：m_icon
	public GameObject m_item_frame; //路径：m_icon/m_item_frame
	public GameObject m_item_icon; //路径：m_icon/m_item_icon
	public GameObject txt_item_name; //路径：Object_Name/txt_item_name
	public GameObject txt_item_num; //路径：Object_Shuliang/txt_item_num

	void Awake()
	{
		// Each child must exist: Transform.Find returns null for a missing path, reading
		// gameObject on that null throws, and the remaining assignments are skipped.
		btn_compose = transform.Find("btn_compose").gameObject;
		btn_drop_from = transform.Find("btn_drop_from").gameObject;
		m_effect_composing = transform.Find("m_effect_composing").gameObject;
		m_icon = transform.Find("m_icon").gameObject;
		m_item_frame = transform.Find("m_icon/m_item_frame").gameObject;
		m_item_icon = transform.Find("m_icon/m_item_icon").gameObject;
		txt_item_name = transform.Find("Object_Name/txt_item_name").gameObject;
		txt_item_num = transform.Find("Object_Shuliang/txt_item_num").gameObject;
	}
}
