/*
 * Looks up five head slots under the m_heads child once, in Awake, and stores each as a
 * GHeroSelectHead component obtained through View.AddComponentIfNotExist. It also keeps the
 * m_heads object itself and the GameObject array held by its UIGameObjectList; the numbered fields
 * and the array are filled separately, so nothing here checks that they list the same objects.
 */
using UnityEngine;

public class GHeroSelectHeadLine : MonoBehaviour
{
	public GHeroSelectHead m_head1;
	public GHeroSelectHead m_head2;
	public GHeroSelectHead m_head3;
	public GHeroSelectHead m_head4;
	public GHeroSelectHead m_head5;
	public GameObject[] m_heads;
	public	GameObject m_headsObj;

    void Awake()
    {
        m_head1 = View.AddComponentIfNotExist<GHeroSelectHead>(transform.Find("m_heads/m_head1").gameObject);
        m_head2 = View.AddComponentIfNotExist<GHeroSelectHead>(transform.Find("m_heads/m_head2").gameObject);
        m_head3 = View.AddComponentIfNotExist<GHeroSelectHead>(transform.Find("m_heads/m_head3").gameObject);
        m_head4 = View.AddComponentIfNotExist<GHeroSelectHead>(transform.Find("m_heads/m_head4").gameObject);
        m_head5 = View.AddComponentIfNotExist<GHeroSelectHead>(transform.Find("m_heads/m_head5").gameObject);
        // The array is read from the UIGameObjectList on m_heads, so that component must be on the
        // object.
        m_heads = transform.Find("m_heads").gameObject.GetComponent<UIGameObjectList>().objects;
        m_headsObj = transform.Find("m_heads").gameObject;

    }
}
