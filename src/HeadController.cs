/*
 * Keeps one HeadGeometry per army id and steers each head to a spot free of other heads. Each Tick
 * first runs a search and a Move for every head, and only afterwards advances every head's
 * movement with TickMove. TickPosition is a separate per-head update. Init supplies the camera
 * that GetScreenPosition projects through, and it clears heads from earlier use.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadController : Singleton<HeadController>
{
    private const float MAX_OFFSET = 100f;
    
    private const float OFFSET_STEP = 40f;
    
    private const int ROTATION_STEP = 15;

    private Camera mCamera;
    
    /// <summary>
    /// An existing id is replaced by AddArmy, while GetHeadGeometry throws KeyNotFoundException for
    /// an unknown id.
    /// </summary>
    private readonly Dictionary<int,HeadGeometry>  mDicHeadGeometry = new Dictionary<int, HeadGeometry>();

    public void Init(Camera camera)
    {
        Clear();
        
        mCamera = camera;
    }
    
    public void Clear()
    {
        mDicHeadGeometry.Clear();
    }

    public HeadGeometry GetHeadGeometry(int id)
    {
        return mDicHeadGeometry[id];
    }

    public Vector3 GetScreenPosition(Vector3 worldPos)
    {
        return mCamera.WorldToScreenPoint(worldPos);
    }

    public void AddArmy(int id)
    {
        HeadGeometry headGeometry = new HeadGeometry();
        
        // Every head starts at MAX_OFFSET (100).
        headGeometry.Init(id,MAX_OFFSET);
        
        mDicHeadGeometry[id] = headGeometry;
    }

    public void TickPosition(float deltaTime)
    {
        foreach (HeadGeometry headGeometry in mDicHeadGeometry.Values)
        {
            headGeometry.TickPosition(deltaTime);
        }
    }
    
    public void Tick(float deltaTime)
    {
        foreach (HeadGeometry headGeometry in mDicHeadGeometry.Values)
        {
            Vector3 bestHeadLocalPosition;
            if (findPath(headGeometry, out bestHeadLocalPosition))
            {
                headGeometry.Move(bestHeadLocalPosition);
            }
        }

        foreach (HeadGeometry headGeometry in mDicHeadGeometry.Values)
        {
            headGeometry.TickMove(deltaTime);
        }
    }

    private bool findPath(HeadGeometry headGeometry, out Vector3 bestHeadLocalPosition)
    {
        float bestConfidence = 0;
        float bestAngle = 0;
        float bestOffset = MAX_OFFSET;
        float offset = MAX_OFFSET;
        Vector3 bestArmyLocalPos = Vector3.zero;
        bestHeadLocalPosition = Vector3.zero;
        Vector3 tmpHeadLocalPosition = Vector3.zero;
        Vector3 tmpArmyPos = Vector3.zero;
        bool haveFree = false;

        // Angles are tried as 0, 15, -15, 30, -30 and so on up to ±165, then 180. That makes 25
        // candidates, all at offset 100, and the first that avoids every other head wins.
        for (int stepCount = 12, step = 0; step <= stepCount; step++)
        {
            float angle = step * ROTATION_STEP;
            bool collide = false;
            foreach (HeadGeometry headGeometry2 in mDicHeadGeometry.Values)
            {
                if (headGeometry == headGeometry2)
                {
                    continue;
                }
                // A candidate fails as soon as any single other head collides with it.
                collide = headGeometry.Collide(headGeometry2,angle,offset,out tmpHeadLocalPosition, out tmpArmyPos);
                if (collide)
                {
                    break;
                }
            }
            if (!collide)
            {
                // The local position comes from the last Collide call; with no other heads none
                // runs, so angle 0 wins with a zero position.
                bestArmyLocalPos = tmpArmyPos;
                bestHeadLocalPosition = tmpHeadLocalPosition;
                bestAngle = angle;
                bestOffset = offset;
                haveFree = true;
                return true;
            }
            if (step > 0 && step < stepCount)
            {
                angle = -angle;
                collide = false;
                foreach (HeadGeometry headGeometry2 in mDicHeadGeometry.Values)
                {
                    if (headGeometry == headGeometry2)
                    {
                        continue;
                    }
                    collide = headGeometry.Collide(headGeometry2,angle,offset,out tmpHeadLocalPosition, out tmpArmyPos);
                    if (collide)
                    {
                        break;
                    }
                }
                if (!collide)
                {
                    bestArmyLocalPos = tmpArmyPos;
                    bestHeadLocalPosition = tmpHeadLocalPosition;
                    bestAngle = angle;
                    bestOffset = offset;
                    haveFree = true;
                    return true;
                }
            }
        }
        
        offset -= OFFSET_STEP;
        // Reached only when all 25 angles collide; the result is false, so the head is not moved
        // this tick.
        return haveFree;
    }

    private float evaluate(int id, Vector3 headPos, float angle, float offset)
    {
        float bestDist = 100000000f;
        foreach (KeyValuePair<int, HeadGeometry> kv in mDicHeadGeometry)
        {
            if (id == kv.Key)
            {
                continue;
            }
            float dist = (kv.Value.HeadPos - headPos).sqrMagnitude;
            if (bestDist < dist)
            {
                bestDist = dist;
            }
            dist = (kv.Value.ArmyPos - headPos).sqrMagnitude;
            if (bestDist < dist)
            {
                bestDist = dist;
            }
        }
        return Mathf.Sqrt(bestDist);
    }
}
