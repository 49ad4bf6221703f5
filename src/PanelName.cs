/*
 * Inspector-editable panel label stored on a GameObject.
 */
using UnityEngine;

public class PanelName : MonoBehaviour
{
    public string panelName = "Panel";
}
