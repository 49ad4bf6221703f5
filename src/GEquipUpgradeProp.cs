/*
 * Keeps a label and two property texts, txt_prop1 and txt_prop2, which are looked up as direct
 * children in Awake.
 */
using UnityEngine;

public class GEquipUpgradeProp: MonoBehaviour
{
    public GameObject txt_label;
    public GameObject txt_prop1;
    public GameObject txt_prop2;

    void Awake()
    {
        txt_label = transform.Find("txt_label").gameObject;
        txt_prop1 = transform.Find("txt_prop1").gameObject;
        txt_prop2 = transform.Find("txt_prop2").gameObject;
    }
}
