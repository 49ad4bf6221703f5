/*
 * Holds the red-side and blue-side textures SkinnedMesh applies to a role.
 */
using UnityEngine;

public class RoleMaterialSelector : MonoBehaviour
{
    public Texture2D RedTexture;
    public Texture2D BlueTexture;
}
