/*
 * Stores the title and property text children when the component wakes.
 */
using UnityEngine;

public class GEquipIncreaseProp: MonoBehaviour
{
    public GameObject txt_property;
    public GameObject txt_title;

    void Awake()
    {
        txt_property = transform.Find("txt_property").gameObject;
        txt_title = transform.Find("txt_title").gameObject;
    }
}
