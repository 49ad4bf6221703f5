/*
 * Predicts whether an army that moves by a given step next frame would overlap another army, and
 * gathers the hits against the armies ArmyMgr keeps in ListArmyAll. Collide tests one pair using
 * the summed collision radii, which shrink for same-side pairs, and it softens hits that the mover
 * approaches at a glancing angle. CollideAll runs that test against each listed army. Without
 * detail it stops at the first hit. With detail it sorts the hits into friends and enemies in the
 * caller's CollisionInfo and records a sideways detour vector for each colliding friend, keyed by
 * its id.
 */
using UnityEngine;

public class ArmyCollision : Singleton<ArmyCollision>
{
    // 避让的最小距离
    protected const float MIN_DETOUR_LEN = 3.5f;
    // 避让的边际
    protected const float DETOUR_MARGIN = 3.5F;

    // 碰撞距离的系数，同阵营时系数
    protected const float SAME_CAMP_FACTOR = 0.8F;
    // 最小的碰撞距离，碰撞主体半径*系数
    protected const float MIN_COLLIDE_DISTANCE_SCALE = 0.8F;

    public ArmyCollision()
    {
    }

    /// <summary>
    /// 预测army按delta的方向走下一帧是否和collider有碰撞
    /// </summary>
    /// <param name="army"></param>
    /// <param name="delta">下一帧的移动方向和距离</param>
    /// <returns></returns>
    public bool Collide(Army army, Vector3 delta, Army collider)
    {
        // 撤退的武将不碰撞
        if (collider.retreat) return false;

        // 自己不和自己碰撞
        if (army == collider)
            return false;

        // 计算两个武将之间被碰撞的距离
        Vector3 afterMove = army.position + delta;
        // Same-side pairs may come closer: the collide distance drops to 80% of the summed radii.
        // For example, radii 2 and 3 give 5 against an enemy but 4 against a friend.
        float factor = 1.0F;
        if (army.side == collider.side)
            factor = 0.8F;


        float collideDistance = (army.collisionRadius + collider.collisionRadius) * factor;
        Vector3 v2other = collider.position - afterMove;
        float dis = v2other.magnitude;

        if (dis < collideDistance)
        {
            // 碰撞了
            float dot = Vector3.Dot(v2other.normalized, delta.normalized);
            if (dot < 0)
                // 如果方向相反，忽略碰撞
                return false;

            // dis2collide is the overlap ratio, from 0 up to just under 1. For example, dis 3
            // against a collideDistance of 5 gives 0.6, which is below 0.8, so the pair collides
            // whatever the angle.
            float dis2collide = dis / collideDistance;
            if (dis2collide < MIN_COLLIDE_DISTANCE_SCALE)
                // 距离很近了
                return true;

            // 距离远了弱化
            float distanceFactor = dis2collide * (1 - Mathf.Abs(dot));
            if (distanceFactor < MIN_COLLIDE_DISTANCE_SCALE)
                return true;
        }

        // 没有碰撞
        return false;
    }

    /// <summary>
    /// Returns true if any non-retreating army other than this one would be hit. With detail false
    /// it returns at the first hit and leaves collisionInfo untouched. With detail true it appends
    /// without clearing, so a caller that needs fresh results clears the info first.
    /// </summary>
    public bool CollideAll(Army army, Vector3 delta, ref CollisionInfo collisionInfo, bool detail)
    {
        bool hasCollision = false;
        foreach (Army other in Singleton<ArmyMgr>.Instance.ListArmyAll)
        {
            if (other.retreat) continue;
            if (army == other) continue;
            if (Collide(army, delta, other))
            {
                if (detail == false) return true;
                hasCollision = true;
                if (other.side == army.side)
                {
                    // 友军
                    collisionInfo.listSelf.Add(other);
                    if (delta != Vector3.zero)
                    {
                        // 计算友军的边线向量和army->friend向量的夹角
                        Vector3 v2other = other.position - army.position;
                        Quaternion rotation2other = Quaternion.LookRotation(v2other);

                        Vector3 deltaDir = delta.normalized;
                        Quaternion rotationDelta = Quaternion.LookRotation(deltaDir);
                        // The angle between the move direction and the direction to the friend is
                        // in radians, so length*sin(angle) is the friend's perpendicular distance
                        // from the movement line.
                        float angle = Quaternion.Angle(rotationDelta, rotation2other) * Mathf.Deg2Rad;
                        float length = v2other.magnitude;

                        // 需绕行的距离
                        float detourLen = (army.collisionRadius + other.collisionRadius - length * Mathf.Sin(angle)) * 0.5F + DETOUR_MARGIN;
                        if (detourLen < MIN_DETOUR_LEN)
                            detourLen = MIN_DETOUR_LEN;
                        detourLen *= 1.5f;
                        //　计算绕行方向向量.
                        Vector3 detourDir = Quaternion.LookRotation(Vector3.right) * deltaDir;
                        // 使绕行方向和v2other的夹角不小于90度
                        if (Quaternion.Angle(Quaternion.LookRotation(detourDir), rotation2other) < 90)
                            detourDir = -detourDir;
                        
                        // A later hit on the same friend id overwrites the earlier entry, so there
                        // is one detour per friend.
                        collisionInfo.dicDetour[other.id] = detourDir * detourLen;
                    }
                }
                else
                {
                    // 对手
                    collisionInfo.listEnemy.Add(other);
                }
            }
        }

        return hasCollision;
    }
}
