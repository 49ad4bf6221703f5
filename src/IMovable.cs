using UnityEngine;

/// <summary>
/// Something on the battlefield whose position others follow, such as ShadowRenderer placing its
/// shadow. MovaleEvent.OnPositionChanged announces each move.
/// </summary>
public interface IMovable
{
    Vector3 position { get; }
}
