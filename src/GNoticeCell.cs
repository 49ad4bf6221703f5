/*
 * Caches the txt_content child of a notice entry when Awake runs.
 */
using UnityEngine;

public class GNoticeCell : MonoBehaviour
{
    public GameObject txt_content = null;



    private void Awake()
    {
        txt_content = this.transform.Find("txt_content").gameObject;
    }
}
