/*
 * Binds four slots under the m_heads child as GMineHead components in Awake. It also keeps the
 * m_heads object and the GameObject array from its UIGameObjectList; the numbered grp_head fields
 * and the array are filled separately, so nothing here checks that they list the same objects.
 */
using UnityEngine;

public class GMineFormation : MonoBehaviour
{
	public GMineHead grp_head1;
	public GMineHead grp_head2;
	public GMineHead grp_head3;
	public GMineHead grp_head4;
	public GameObject[] m_heads;
	public	GameObject m_headsObj;

    void Awake()
    {
        grp_head1 = View.AddComponentIfNotExist<GMineHead>(transform.Find("m_heads/grp_head1").gameObject);
        grp_head2 = View.AddComponentIfNotExist<GMineHead>(transform.Find("m_heads/grp_head2").gameObject);
        grp_head3 = View.AddComponentIfNotExist<GMineHead>(transform.Find("m_heads/grp_head3").gameObject);
        grp_head4 = View.AddComponentIfNotExist<GMineHead>(transform.Find("m_heads/grp_head4").gameObject);
        // The array is read from the UIGameObjectList on m_heads, so that component must be on the
        // object.
        m_heads = transform.Find("m_heads").gameObject.GetComponent<UIGameObjectList>().objects;
        m_headsObj = transform.Find("m_heads").gameObject;

    }
}
