/*
 * Defines the reachable battlefield as a rectangle on the ground plane (world x and z). It offers
 * three checks against it: whether a point lies inside, clamping a point into it, and casting a
 * ray onto the y = 0 plane.
 */
using UnityEngine;

public class BattleField
{
    /**
     * 此数字是战场一点到路径的距离来计算来的，实际战场的宽高其实是W＝－70 T70
     * **/
    public static float BATTLE_FIELD_WIDTH = 140f;

    public static float BATTLE_FIELD_HEIGHT = 160f;

    /// <summary>
    /// Inset by 6 on every side, so x runs from -64 to 64 and z runs from -74 to 74.
    /// </summary>
    public static Rect RECT = new Rect(-BATTLE_FIELD_WIDTH * 0.5f + 6f, -BATTLE_FIELD_HEIGHT * 0.5f + 6f, BATTLE_FIELD_WIDTH - 12f, BATTLE_FIELD_HEIGHT - 12f);

    public static bool IsReachable(Vector3 vPos)
    {
        return RECT.Contains(new Vector2( vPos.x, vPos.z ));
    }

    public static Vector3 Clamp(Vector3 vPos)
    {
        if (IsReachable(vPos))
        {
            return vPos;
        }
        else
        {
            Utils.Clamp(ref vPos.x, RECT.xMin, RECT.xMax);
            Utils.Clamp(ref vPos.z, RECT.yMin, RECT.yMax);
            return vPos;
        }
    }

    /**
     * 封装下地图的碰撞检测
     * **/
    public static bool Raycast(Ray ray, out Vector3 vHit)
    {
        vHit = Vector3.zero;

        // The three points all have y = 0, so this is the flat ground plane.
        Plane plane = new Plane(Vector3.right, Vector3.forward, Vector3.left);

        float fHitDistance = 0f;

        if (plane.Raycast(ray, out fHitDistance))
        {
            vHit = ray.origin + ray.direction * fHitDistance;

            // A hit outside RECT returns false, but vHit still holds the hit point.
            return IsReachable(vHit);
        }

        return false;
    }
}
