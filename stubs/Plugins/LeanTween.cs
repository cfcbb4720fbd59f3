// Stand-in for LeanTween: linear tweens stepped each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal GameObject target;
	internal float time, delay, passed;
	internal bool ignoreTimeScale, started, cancelled;
	internal Func<float> from;
	internal Action<float> apply;
	internal Action<Vector3> applyV;
	internal Func<Vector3> fromV;
	internal float to, start;
	internal Vector3 toV, startV;
	internal Action onComplete;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	// Returns true when finished.
	internal bool Step(float dt)
	{
		if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
		if (!started)
		{
			started = true;
			if (from != null) start = from();
			if (fromV != null) startV = fromV();
		}
		passed += dt;
		float k = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
		if (apply != null) apply(start + (to - start) * k);
		if (applyV != null) applyV(startV + (toV - startV) * k);
		return k >= 1;
	}
}

public static class LeanTween
{
	static LTDescr Add(GameObject target, float time, LTDescr d)
	{
		d.target = target;
		d.time = time;
		// Tweens go into an unbounded list here, unlike LeanTween, which keeps a fixed pool (400
		// by default), refuses new tweens with an error when it is full, and reuses its
		// descriptors, so a held LTDescr there can later describe another tween.
		LeanTweenStandIn.Get().tweens.Add(d);
		return d;
	}

	public static LTDescr alpha(RectTransform rectTrans, float to, float time)
	{
		Graphic graphic = rectTrans.GetComponent<Graphic>();
		return Add(rectTrans.gameObject, time, new LTDescr
		{
			to = to,
			from = () => graphic != null ? graphic.color.a : 1f,
			apply = a => { if (graphic != null) { Color c = graphic.color; c.a = a; graphic.color = c; } }
		});
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
		=> Add(gameObject, time, new LTDescr { to = to, from = () => from, apply = callOnUpdate });

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
		=> Add(gameObject, 0, new LTDescr { delay = delayTime, onComplete = callback });

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
		=> Add(gameObject, time, new LTDescr { toV = to, fromV = () => gameObject.transform.position, applyV = v => gameObject.transform.position = v });

	public static LTDescr move(GameObject gameObject, Vector2 to, float time) => move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);

	public static LTDescr moveX(GameObject gameObject, float to, float time)
		=> Add(gameObject, time, new LTDescr
		{
			to = to,
			from = () => gameObject.transform.position.x,
			apply = x => { Vector3 p = gameObject.transform.position; p.x = x; gameObject.transform.position = p; }
		});

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
		=> Add(gameObject, time, new LTDescr { toV = to, fromV = () => gameObject.transform.localScale, applyV = v => gameObject.transform.localScale = v });

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in LeanTweenStandIn.Get().tweens)
			if (d.target == gameObject) d.cancelled = true;
		LeanTweenStandIn.Get().tweens.RemoveAll(d => d.cancelled);
	}
}

// The hidden object whose Update steps every running tween.
sealed class LeanTweenStandIn : MonoBehaviour
{
	static LeanTweenStandIn instance;
	internal readonly List<LTDescr> tweens = new List<LTDescr>();

	internal static LeanTweenStandIn Get()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("LeanTweenStandIn");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LeanTweenStandIn>();
		}
		return instance;
	}

	void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.cancelled) continue;
			if (d.target == null) { d.cancelled = true; continue; }
			if (!d.Step(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) continue;
			d.cancelled = true;
			d.onComplete?.Invoke();
		}
		tweens.RemoveAll(d => d.cancelled);
	}
}
