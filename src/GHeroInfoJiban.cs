/*
 * Caches five child objects, found under the jiban and ico nodes, in public fields during Awake.
 */
using UnityEngine;

public class GHeroInfoJiban : MonoBehaviour
{
	public GameObject m_activated_forever; //路径：jiban/m_activated_forever
	public GameObject m_activated_form; //路径：jiban/m_activated_form
	public GameObject m_base; //路径：ico/m_base
	public GameObject txt_jiban_desc; //路径：jiban/txt_jiban_desc
	public GameObject txt_jiban_name; //路径：ico/txt_jiban_name

	void Awake()
	{
		// Paths are relative to this transform; a missing child makes its lookup throw and leaves
		// the later fields unset.
		m_activated_forever = transform.Find("jiban/m_activated_forever").gameObject;
		m_activated_form = transform.Find("jiban/m_activated_form").gameObject;
		m_base = transform.Find("ico/m_base").gameObject;
		txt_jiban_desc = transform.Find("jiban/txt_jiban_desc").gameObject;
		txt_jiban_name = transform.Find("ico/txt_jiban_name").gameObject;
	}
}
