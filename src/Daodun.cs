/*
 * A Soldier subtype with a fixed role type, an x-mirrored scale, a fly-away death and two randomly
 * chosen attack animations.
 */
using System.Collections;
using UnityEngine;

public class Daodun : Soldier
{
    public Daodun()
    {
        mType = Role.Type.Daodun;
    }

    protected override Vector3 localScale()
    {
        return new Vector3(-1f, 1f, 1f);
    }

    protected override IEnumerator dieSequence()
    {
        yield return mEmptyComponent.StartCoroutine(dieFlyAway(mDieDir, getDieAnimationName()));
    }

    protected override string getNormalAttackAnimationName()
    {
        // Range yields 0 to 3: odd values pick attack1 and even values attack2, with even odds.
        return Random.Range(0, 4) % 2 == 1 ? "attack1" : "attack2";
    }
}
