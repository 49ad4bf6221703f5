/*
 * Soldier whose normal attack picks attack1 or attack2 with equal odds. On die2 its body is thrown
 * along an arc; on die1 it collapses in place.
 */
using UnityEngine;
using System.Collections;

public class Qingqi : Soldier
{
	public Qingqi()
	{
		mType = Type.Qingqi;
	}

	override protected IEnumerator dieSequence()
	{
		string name = getDieAnimationName();
		if (name == "die2")
		{
			yield return mEmptyComponent.StartCoroutine(dieFlyAway(mDieDir, name));
		}
		else
		{
			yield return mEmptyComponent.StartCoroutine(dieOnTheSpot(name));
		}
	}
	
	override protected string getNormalAttackAnimationName()
	{
        return Random.Range(0, 4) % 2 == 1 ? "attack1" : "attack2";
	}

	/// <summary>
	/// Plays attack2 once at normal speed, then sets the requested state back to idle at animation
	/// speed 1.
	/// </summary>
	override protected IEnumerator moveAttack()
	{
		allAnimationFinished();
		mNormalAttack = true;
		mSkinnedMesh.SetSpeed(1.0f);
		mSkinnedMesh.Play("attack2");
		yield return new WaitForSeconds(mSkinnedMesh.GetDuration("attack2"));
        mNormalAttack = false;
		mAnimationType = AnimationType.idle;
		mAnimationSpeed = 1.0f;
	}
}
