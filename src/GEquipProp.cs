/*
 * Caches the label and value text children of one property line.
 */
using UnityEngine;

public class GEquipProp: MonoBehaviour
{
    public GameObject txt_label;
    public GameObject txt_prop;

    void Awake()
    {
        txt_label = transform.Find("txt_label").gameObject;
        txt_prop = transform.Find("txt_prop").gameObject;
    }
}
