/*
 * Holds the results of a detailed ArmyCollision.CollideAll call: colliding friends, colliding
 * enemies and a detour vector per friend id. Clear empties all three for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionInfo
{
    public readonly List<Army> listSelf = new List<Army>();
    public readonly List<Army> listEnemy = new List<Army>();
    public readonly Dictionary<int, Vector3> dicDetour = new Dictionary<int, Vector3>();

    public CollisionInfo()
    {
    }

    public void Clear()
    {
        listSelf.Clear();
        listEnemy.Clear();
        dicDetour.Clear();
    }
}
