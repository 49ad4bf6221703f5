/*
 * Shared behaviour for rank-and-file units: randomized idle and die clip choice, and a normal
 * attack split into three timed beats that each try to fire an arrow. Its death helpers either
 * throw the body along a Bezier arc or play the clip in place, then fade it out. Subclasses choose
 * the attack clip and which death helper to use. Relive brings a dead unit back at its target with
 * a fade-in, replacing the coroutine host that Role.die destroyed.
 */
using UnityEngine;
using System.Collections;

public class Soldier : Role
{
	override protected IEnumerator idle()
	{
		allAnimationFinished();
		mIdle = true;
		// Range(0,100) yields 0..99, and 7 of those values leave remainder 1 mod 15, so idle2
		// plays about 7% of the time.
		string name = (Random.Range(0, 100) % 15 == 1) ? "idle2" : "idle1";
		float animSpeed = mAnimationSpeed * Random.Range(0.8f, 1.2f);
		mSkinnedMesh.SetSpeed(animSpeed);
		mSkinnedMesh.Play(name);
		// Waits the clip length divided by the random speed; for example, a 2 s clip at 0.8x holds
		// for 2.5 s.
		yield return new WaitForSeconds(mSkinnedMesh.GetDuration(name) / animSpeed);
		mIdle = false;
	}
	
	override protected string getDieAnimationName()
	{
		// 20 of the 100 possible values are multiples of 5, so die1 is chosen 20% of the time and
		// die2 80%.
		return (Random.Range(0, 100) % 5 == 0) ? "die1" : "die2";
	}
	
	virtual protected string getNormalAttackAnimationName()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Clips shorter than 2 s are slowed so they span exactly 2 s: a 1.2 s clip plays at speed 0.6,
	/// and the wait becomes 2 s.
	/// </summary>
	protected IEnumerator dieAnimation(string name)
	{
		if (gameObject == null)
		{
			yield break;
		}
		float fLength = mSkinnedMesh.GetDuration(name);
		float fAnimSpeed = 1.0f;
		if (fLength < 2)
		{
			fAnimSpeed = fLength * 0.5f;
			fLength = 2;
		}
		mSkinnedMesh.SetSpeed(fAnimSpeed);
		mSkinnedMesh.Play(name);
		yield return new WaitForSeconds(fLength);
	}
	
	/// <summary>
	/// Starts the death clip without waiting, so it plays during the flight; the fade begins only
	/// after the arc ends.
	/// </summary>
	protected IEnumerator dieFlyAway(Vector3 dir, string name)
	{
		if (gameObject == null)
		{
			yield break;
		}
		
		mEmptyComponent.StartCoroutine(dieAnimation(name));
		yield return mEmptyComponent.StartCoroutine(fly(dir));
		yield return mEmptyComponent.StartCoroutine(disappear(1.0f));
	}
	
	protected IEnumerator dieOnTheSpot(string name)
	{
		if (gameObject == null)
		{
			yield break;
		}
		
		yield return mEmptyComponent.StartCoroutine(dieAnimation(name));
		yield return mEmptyComponent.StartCoroutine(disappear(1.0f));
	}

	protected IEnumerator fly(Vector3 dir)
	{
		if (gameObject == null)
		{
			yield break;
		}
		
		Bezier bezier = new Bezier();
		Vector3 vStart = position;
		// The landing point lies 4.8 to 12 units along dir, which Role.Die normalizes. The arc's
		// middle point is raised to an absolute height of 0.7 times that distance, for example 7
		// for a 10-unit throw.
		Vector3 vEnd = position + dir * Random.Range(0.4f, 1.0f) * 12.0f;
		Vector3 vMiddle = (vStart + vEnd) * 0.5f;
		vMiddle.y = (vEnd - vStart).magnitude * 0.7f;
		bezier.AddPoint(vStart);
		bezier.AddPoint(vMiddle);
		bezier.AddPoint(vEnd);
		Bezier.Point pt = bezier.PointIndexOf(0);
		pt.keyData.vPos = vStart;
		pt.keyData.vCameraDir = vMiddle - vStart;
		// Key speeds scale with the arc height: 4x at the two ends and 3x at the apex.
		pt.keyData.fSpeed = vMiddle.y * 4;
		pt = bezier.PointIndexOf(1);
		pt.keyData.vPos = vMiddle;
		pt.keyData.vCameraDir = vEnd - vStart;
		pt.keyData.fSpeed = vMiddle.y * 3;
		pt = bezier.PointIndexOf(2);
		pt.keyData.vPos = vEnd;
		pt.keyData.vCameraDir = vEnd - vMiddle;
		pt.keyData.fSpeed = vMiddle.y * 4;

		Bezier.Walker walker = new Bezier.Walker();
		walker.BindBezier(bezier, 0.0f, false, false, false);
		walker.Play(1.0f);
		walker.Update(0);

		// The position is applied every frame, but the walker advances only while the unit is
		// unpaused.
		while (walker.IsPlaying)
		{
			if (gameObject == null)
			{
				yield break;
			}
			position = walker.CurKeyData.vPos;
			if (!mPause)
			{
				walker.Update(Time.deltaTime);
			}
			
			yield return true;
		}
	}

	/// <summary>
	/// Splits the clip duration into three equal parts and calls addArrow after each, so a Gong
	/// that stays put fires three arrows per clip. Paused time does not count toward the beats.
	/// </summary>
	override protected IEnumerator normalAttack()
	{
		allAnimationFinished();
		mNormalAttack = true;
		string name = getNormalAttackAnimationName();
		float animSpeed = mAnimationSpeed * Random.Range(0.8f, 1.2f);
		mSkinnedMesh.SetSpeed(animSpeed);
		mSkinnedMesh.Play(name);
        float duration = mSkinnedMesh.GetDuration(name) / animSpeed;

        float ellapse = 0;
        while (ellapse < duration * 0.3333f)
        {
            if (!mPause)
            {
                ellapse += Time.deltaTime;
            }
            yield return true;
        }
        addArrow();

        ellapse = 0;
        while (ellapse < duration * 0.3333f)
        {
            if (!mPause)
            {
                ellapse += Time.deltaTime;
            }
            yield return true;
        }
        addArrow();

        ellapse = 0;
        while (ellapse < duration * 0.3333f)
        {
            if (!mPause)
            {
                ellapse += Time.deltaTime;
            }
            yield return true;
        }
        addArrow();

		mNormalAttack = false;
	}

    /// <summary>
    /// Only Gong units that are not moving, not dead or dying, and have an AttackingArmy spawn an
    /// arrow. It starts 2 units above the unit and aims at a point within 2 units of the enemy army
    /// on x and z, coloured by side.
    /// </summary>
    protected void addArrow()
    {
        if (mType == Type.Gong && !this.mMoving && mArmy.AttackingArmy != null && !mDead && !mDying)
        {
            ArrowRenderer.ArrowColor arrowColor = mArmy.side == Army.Side.Blue ? ArrowRenderer.ArrowColor.Blue : ArrowRenderer.ArrowColor.Red;
            ArrowRenderer.Instance.AddArrow(position + Vector3.up * 2.0f,
                mArmy.AttackingArmy.position + new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), 0, UnityEngine.Random.Range(-2.0f, 2.0f)), arrowColor);
        }
    }

	/// <summary>
	/// Stops any leftover coroutines on the old host, then reuses or adds an EmptyComponent, since
	/// die() destroys the previous one, before starting the fade-in.
	/// </summary>
	public void Relive()
	{
		this.position = mTarget.transform.position;
		this.rotation = mTarget.transform.rotation;
		gameObject.SetActive(true);
		ShadowRenderer.Instance.AddShadow(this);

		mDead = false;
		mDying = false;
		mAnimationType = AnimationType.idle;
		mAnimationSpeed = 1.0f;
		
		if (mEmptyComponent)
		{
			mEmptyComponent.StopAllCoroutines();
		}
		mEmptyComponent = Utils.AddComponentIfNotExist<EmptyComponent>(gameObject);
		mEmptyComponent.StartCoroutine(appear());
	}
	
	/// <summary>
	/// Mirror of disappear without the delay: alpha rises by 0.7 per unpaused second, about 1.43 s
	/// in total, then the opaque unlit shader is restored.
	/// </summary>
	protected IEnumerator appear()
	{
		if (gameObject == null)
		{
			yield break;
		}
		changeToTransparentDiffuseShader();
		
		float fAlpha = 0.0f;
		while (fAlpha < 1.0f)
		{
			setAlpha(fAlpha);
			if (!mPause)
			{
				fAlpha += Time.deltaTime * 0.7f;
			}
			
			yield return true;
		}
		
		setAlpha(1.0f);
		
		changeToUnlitDiffuseShader();
	}
	
	protected void changeToUnlitDiffuseShader()
	{
		if (gameObject == null)
		{
			return;
		}
		
		gameObject.renderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
		gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
}
