/*
 * Awake caches the arrow and the before and after text objects, found as direct children, in
 * public fields.
 */
using UnityEngine;

public class GHeroPropChange : MonoBehaviour
{
	public GameObject m_arrow; //路径：m_arrow
	public GameObject txt_after; //路径：txt_after
	public GameObject txt_before; //路径：txt_before

	void Awake()
	{
		m_arrow = transform.Find("m_arrow").gameObject;
		txt_after = transform.Find("txt_after").gameObject;
		txt_before = transform.Find("txt_before").gameObject;
	}
}
