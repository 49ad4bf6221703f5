/*
 * Caches this cell's single txt_log child once, in Awake.
 */
using UnityEngine;

public class GJuntuanLogCell : MonoBehaviour
{
	public GameObject txt_log;

    void Awake()
    {
        txt_log = transform.Find("txt_log").gameObject;

    }
}
