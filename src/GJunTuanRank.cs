/*
 * Caches four text objects in Awake. All of them are children of the juntuan child, so hiding
 * juntuan hides every one of them.
 */
using UnityEngine;

public class GJunTuanRank : MonoBehaviour
{
	public GameObject txt_name;
	public GameObject txt_rank;
	public GameObject txt_top_rank;
	public GameObject txt_zhanli;

    void Awake()
    {
        txt_name = transform.Find("juntuan/txt_name").gameObject;
        txt_rank = transform.Find("juntuan/txt_rank").gameObject;
        txt_top_rank = transform.Find("juntuan/txt_top_rank").gameObject;
        txt_zhanli = transform.Find("juntuan/txt_zhanli").gameObject;

    }
}
