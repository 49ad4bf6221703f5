/*
 * Inspector-editable group label stored on a GameObject.
 */
using UnityEngine;

public class GroupName : MonoBehaviour
{
    public string groupName = "Group";
}
