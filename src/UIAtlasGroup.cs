/*
 * Inspector-editable atlas group label stored on a GameObject.
 */
using UnityEngine;

public class UIAtlasGroup : MonoBehaviour
{
    //atlas name
    public string atlasGroup = string.Empty;
}
