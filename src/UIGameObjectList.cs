using UnityEngine;

/// <summary>
/// game object list.
/// </summary>
public class UIGameObjectList : MonoBehaviour
{
    /// <summary>
    /// The objects.
    /// </summary>
    public GameObject[] objects;
}
