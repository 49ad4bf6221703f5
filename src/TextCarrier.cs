using UnityEngine;

/// <summary>
/// text carrier.
/// </summary>
public class TextCarrier : MonoBehaviour
{
    /// <summary>
    /// text.
    /// </summary>
    public string text;
}
