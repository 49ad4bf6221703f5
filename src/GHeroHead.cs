/*
 * Looks up the background and the children under Head once in Awake and stores them in the public
 * fields, replacing any references set in the inspector.
 */
using UnityEngine;

public class GHeroHead : MonoBehaviour
{
	public GameObject m_bg; //路径：m_bg
	public GameObject m_headFrame; //路径：Head/m_headFrame
	public GameObject m_headImg; //路径：Head/m_headImg
	public GameObject m_inFormation; //路径：Head/m_inFormation
	public GameObject m_lockMark; //路径：Head/m_lockMark
	public GameObject txt_level; //路径：Head/txt_level
	public GameObject txt_name; //路径：Head/txt_name

	void Awake()
	{
		m_bg = transform.Find("m_bg").gameObject;
		// All fields except m_bg sit under the Head node, so renaming that node breaks six
		// lookups.
		m_headFrame = transform.Find("Head/m_headFrame").gameObject;
		m_headImg = transform.Find("Head/m_headImg").gameObject;
		m_inFormation = transform.Find("Head/m_inFormation").gameObject;
		m_lockMark = transform.Find("Head/m_lockMark").gameObject;
		txt_level = transform.Find("Head/txt_level").gameObject;
		txt_name = transform.Find("Head/txt_name").gameObject;
	}
}
