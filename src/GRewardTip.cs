/*
 * Caches the txt_tip child of a reward tip at Awake.
 */
using UnityEngine;

public class GRewardTip : MonoBehaviour
{
    public GameObject txt_tip = null;



    private void Awake()
    {
        txt_tip = this.transform.Find("txt_tip").gameObject;
    }
}
