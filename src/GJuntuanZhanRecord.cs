/*
 * Caches the single txt_content child of this record entry in Awake.
 */
using UnityEngine;

public class GJuntuanZhanRecord : MonoBehaviour
{
	public GameObject txt_content;

    void Awake()
    {
        txt_content = transform.Find("txt_content").gameObject;

    }
}
