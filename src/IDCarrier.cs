using UnityEngine;

/// <summary>
/// id carrier.
/// </summary>
public class IDCarrier : MonoBehaviour
{
    /// <summary>
    /// id.
    /// </summary>
    public int id;
}
