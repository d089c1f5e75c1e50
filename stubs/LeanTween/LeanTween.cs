// Stand-in for LeanTween: tweens and delayed calls stepped by a hidden runner object every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeOutBounce,
	pingPong
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		Engine.Resetting += tweens.Clear;
	}

	static LTDescr Add(GameObject pTarget, float pTime, Action pStart, Action<float> pApply)
	{
		if (runner == null)
		{
			// First use, or Engine.Reset destroyed the runner with every object the old tweens worked on.
			tweens.Clear();
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		LTDescr d = new LTDescr(pTarget, pTime, pStart, pApply);
		tweens.Add(d);
		return d;
	}

	void Update()
	{
		if (this != runner)
		{
			return;
		}
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!d.Step(Time.deltaTime))
			{
				tweens.Remove(d);
			}
		}
	}

	/// <summary>Stops every tween and delayed call on that object.</summary>
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => d.Cancel(gameObject));
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return delayedCall(null, delayTime, callback);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		LTDescr d = Add(gameObject, delayTime, null, null);
		d.onComplete = callback;
		return d;
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, null, r => callOnUpdate(from + (to - from) * r));
	}

	/// <summary>
	/// Vector tween. The callback is typed Delegate so that method groups taking Vector2 and those
	/// taking Vector3 both bind with Vector2 ends (Roslyn rejects the Action&lt;Vector2&gt;/Action&lt;Vector3&gt;
	/// overload pair for the latter); it is called as whichever of the two it is.
	/// </summary>
	public static LTDescr value(GameObject gameObject, Delegate callOnUpdate, Vector2 from, Vector2 to, float time)
	{
		return Add(gameObject, time, null, r =>
		{
			Vector2 v = from + (to - from) * r;
			Action<Vector2> v2 = callOnUpdate as Action<Vector2>;
			if (v2 != null)
			{
				v2(v);
			}
			else
			{
				((Action<Vector3>)callOnUpdate)(v);
			}
		});
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, () => from = t.position, r => t.position = from + (to - from) * r);
	}

	public static LTDescr moveX(RectTransform rectTrans, float to, float time)
	{
		float from = 0;
		return Add(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition.x,
			r => rectTrans.anchoredPosition = new Vector2(from + (to - from) * r, rectTrans.anchoredPosition.y));
	}

	public static LTDescr moveY(RectTransform rectTrans, float to, float time)
	{
		float from = 0;
		return Add(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition.y,
			r => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, from + (to - from) * r));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return scale(gameObject.transform, to, time);
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return scale((Transform)rectTrans, to, time);
	}

	static LTDescr scale(Transform t, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(t.gameObject, time, () => from = t.localScale, r => t.localScale = from + (to - from) * r);
	}

	/// <summary>Turns the object's Euler angles to the given ones, each the short way round.</summary>
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = Vector3.zero;
		Vector3 by = Vector3.zero;
		return Add(gameObject, time, () =>
		{
			from = t.eulerAngles;
			by = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
		}, r => t.eulerAngles = from + by * r);
	}

	/// <summary>Spins a UI element by the given degrees about its z axis.</summary>
	public static LTDescr rotate(RectTransform rectTrans, float to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(rectTrans.gameObject, time, () => from = rectTrans.localEulerAngles,
			r => rectTrans.localEulerAngles = new Vector3(from.x, from.y, from.z + to * r));
	}

	static float Turn(float pFrom, float pTo)
	{
		float d = (pTo - pFrom) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}
}
