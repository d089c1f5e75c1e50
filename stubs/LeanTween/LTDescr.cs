// Stand-in for LeanTween's LTDescr: one running tween with its ease, delay and ping-pong loop.
using System;
using UnityEngine;

public class LTDescr
{
	readonly GameObject target;
	readonly bool hasTarget;
	readonly float time;
	readonly Action start;
	readonly Action<float> apply;
	internal Action onComplete;
	float delay;
	float passed;
	bool started;
	LeanTweenType ease = LeanTweenType.linear;
	/// <summary>Ping-pong legs still to run: -1 forever, 0 for a plain one-way tween.</summary>
	int legs;
	bool backwards;

	internal LTDescr(GameObject pTarget, float pTime, Action pStart, Action<float> pApply)
	{
		target = pTarget;
		hasTarget = !ReferenceEquals(pTarget, null);
		time = pTime;
		start = pStart;
		apply = pApply;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		legs = -1;
		return this;
	}

	/// <summary>Goes there and back the given number of times, ending where it started.</summary>
	public LTDescr setLoopPingPong(int loops)
	{
		legs = loops <= 0 ? -1 : loops * 2;
		return this;
	}

	public LTDescr setLoopType(LeanTweenType loopType)
	{
		legs = loopType == LeanTweenType.pingPong ? -1 : 0;
		return this;
	}

	internal bool Cancel(GameObject pTarget)
	{
		return hasTarget && target == pTarget;
	}

	/// <summary>Advances the tween; false when it is finished or its object is gone.</summary>
	internal bool Step(float pDelta)
	{
		if (hasTarget && target == null)
		{
			return false;
		}
		if (delay > 0)
		{
			delay -= pDelta;
			if (delay > 0)
			{
				return true;
			}
			pDelta = -delay;
		}
		if (!started)
		{
			started = true;
			if (start != null)
			{
				start();
			}
		}
		passed += pDelta;
		bool legDone = passed >= time;
		float ratio = legDone ? 1f : passed / time;
		if (apply != null)
		{
			apply(Ease(backwards ? 1f - ratio : ratio));
		}
		if (!legDone)
		{
			return true;
		}
		if (legs != 0)
		{
			if (legs > 0)
			{
				legs--;
			}
			if (legs != 0)
			{
				passed = time > 0 ? passed - time : 0;
				backwards = !backwards;
				return true;
			}
		}
		if (onComplete != null && !(onComplete.Target is UnityEngine.Object o && o == null))
		{
			onComplete();
		}
		return false;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInSine:
				return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case LeanTweenType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI / 2f);
			case LeanTweenType.easeInOutSine:
				return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f)
				{
					return 7.5625f * t * t;
				}
				if (t < 2f / 2.75f)
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if (t < 2.5f / 2.75f)
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			// Ease types not listed here run linear in this stub, unlike LeanTween, which gives
			// each its own curve.
			default:
				return t;
		}
	}
}
