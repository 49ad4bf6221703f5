// Stand-in for NGUI's UITweener: the base of the tweens. Each frame it moves its factor from 0 to 1 over
// duration seconds (game time, or unscaled time when ignoreTimeScale) and applies it. A Once tween then
// applies the end value, disables itself and fires onFinished; a PingPong tween goes back and forth.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mDuration = 1f;
	float mFactor;
	// +1 playing forward, -1 playing backward.
	float mDirection = 1f;

	public void AddOnFinished(EventDelegate del)
	{
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Add(new EventDelegate(callback));
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction, applied at once.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);
		if (method == Method.EaseInOut)
			value = 0.5f - 0.5f * Mathf.Cos(value * Mathf.PI);
		OnUpdate(value, isFinished);
	}

	// Applies the tween at that point (0 the start value, 1 the end value).
	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		mFactor += mDuration > 0f ? mDirection * delta / mDuration : mDirection;
		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = Mathf.Clamp01(2f - mFactor);
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = Mathf.Clamp01(-mFactor);
				mDirection = 1f;
			}
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor, false);
	}

	// The tween of that type on the object (added if missing), restarted forward from its start.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.mDuration = duration;
		comp.style = Style.Once;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.enabled = true;
		return comp;
	}
}
