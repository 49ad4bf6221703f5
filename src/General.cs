/*
 * Leader units. They idle at a random 0.8 to 1.2x clip speed, use a fixed attack2 for normal
 * attacks and attack1 for skills, and die by playing the run clip while being carried along
 * mDieDir for 3 seconds as they fade out.
 */
using UnityEngine;
using System.Collections;

public class General : Role
{
	override protected IEnumerator idle()
	{
		allAnimationFinished();
		mIdle = true;
		float animSpeed = mAnimationSpeed * Random.Range(0.8f, 1.2f);
		mSkinnedMesh.SetSpeed(animSpeed);
		mSkinnedMesh.Play("idle");
		// Holds for the clip length at the chosen speed; after that tickAnimation starts a fresh
		// idle with a new random speed.
		yield return new WaitForSeconds(mSkinnedMesh.GetDuration("idle") / animSpeed);
        mIdle = false;
	}
	
	override protected IEnumerator dieSequence()
	{
		if (gameObject == null)
		{
			yield break;
		}

		mDieDir.Normalize();
		mSkinnedMesh.SetSpeed(1.0f);
		mSkinnedMesh.Play("run");

		// move is started without waiting for it. The sequence waits only for the fade, which
		// begins after 1 s and lasts about 1.43 s.
		mEmptyComponent.StartCoroutine(move(mDieDir));
		yield return mEmptyComponent.StartCoroutine(disappear(1.0f));
	}

	override protected IEnumerator normalAttack()
	{
		allAnimationFinished();
		mNormalAttack = true;
		mSkinnedMesh.SetSpeed(1.0f);
		mSkinnedMesh.Play("attack2");
		yield return new WaitForSeconds(mSkinnedMesh.GetDuration("attack2"));
        mNormalAttack = false;
	}
	
	override protected IEnumerator skillAttack()
	{
		allAnimationFinished();
		mSkillAttack = true;
		mSkinnedMesh.SetSpeed(1.0f);
		mSkinnedMesh.Play("attack1");
		yield return new WaitForSeconds(mSkinnedMesh.GetDuration("attack1"));
        mSkillAttack = false;
	}
	
	protected IEnumerator move(Vector3 vDir)
	{
		if (gameObject == null)
		{
			yield break;
		}

		float fEllapsedTime = 0;
		// Keeps moving for 3 seconds of unpaused time at army speed, facing the move direction,
		// and stops early if the object is destroyed or deactivated.
		while (fEllapsedTime < 3.0f)
		{
			if (gameObject == null)
			{
				yield break;
			}

			if (gameObject.activeInHierarchy == false)
			{
				yield break;
			}
			
			if (!mPause)
			{
				gameObject.transform.position += vDir * mArmy.speed * Time.deltaTime;
				gameObject.transform.rotation = Quaternion.LookRotation(vDir);
				fEllapsedTime += Time.deltaTime;
			}

			yield return true;
		}
	}
}
