/*
 * Caches the server name and status text objects of one server list entry at Awake.
 */
using UnityEngine;

public class GServerCell : MonoBehaviour
{
    public GameObject txt_server_name = null;

    public GameObject txt_server_status = null;



    private void Awake()
    {
        txt_server_name = this.transform.Find("txt_server_name").gameObject;
        txt_server_status = this.transform.Find("txt_server_status").gameObject;
    }
}
