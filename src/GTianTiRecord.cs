/*
 * Caches the two text objects under "record_info" as public fields when Awake runs.
 */
using UnityEngine;

public class GTianTiRecord : MonoBehaviour
{
    public GameObject txt_info;
    public GameObject txt_time;

    private void Awake()
    {
        txt_info = transform.Find("record_info/txt_info").gameObject;
        txt_time = transform.Find("record_info/txt_time").gameObject;

    }
}
