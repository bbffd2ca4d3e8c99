// Stand-in for the LeanTween library: tweens of position, scale, rotation, alpha and plain values
// that advance once a frame (driven by a hidden "~LeanTween" object, or by LeanTween.update), with
// delays, easing, game or real time, loops and completion callbacks; plus LTSpline and LeanTest.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeInBack, easeOutBounce, easeOutElastic, easeSpring, punch }

public class LTDescr
{
	public int id;
	internal GameObject target;
	internal float time, delay, passed;
	internal bool started, realTime, backward, dead;
	internal int loop; // 0 once, 1 clamp (restart), 2 ping-pong
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin, onComplete;
	internal Action<float> apply;

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { realTime = useEstimatedTime; return this; }
	public LTDescr setIgnoreTimeScale(bool ignoreTimeScale) { realTime = ignoreTimeScale; return this; }
	public LTDescr setLoopClamp() { loop = 1; return this; }
	public LTDescr setLoopPingPong() { loop = 2; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null) { this.onComplete = () => onComplete(onCompleteParam); return this; }
	public void cancel() { LeanTween.Remove(this); }

	// Advances by this frame's time; true when the tween has ended.
	internal bool Step()
	{
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return false;
			started = true;
			if (begin != null) begin();
			dt = -delay;
		}
		passed += dt;
		float r = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		apply(LeanTween.Ease(ease, backward ? 1f - r : r));
		if (r < 1f) return false;
		if (loop == 0) return true;
		passed = 0f;
		if (loop == 2) backward = !backward;
		return false;
	}
}

public static class LeanTween
{
	class Driver : MonoBehaviour { void Update() { LeanTween.update(); } }

	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static Driver driver;
	static int lastFrame, nextId;

	/// <summary>
	/// The argument is ignored and the list of tweens grows as needed, unlike LeanTween, where init
	/// sizes a fixed pool of tween slots.
	/// </summary>
	public static void init(int maxSimultaneousTweens) { Init(); }

	static void Init()
	{
		if (driver != null) return;
		tweens.Clear();
		lastFrame = -1;
		GameObject g = new GameObject("~LeanTween");
		GameObject.DontDestroyOnLoad(g);
		driver = g.AddComponent<Driver>();
	}

	// Advances every tween once per frame, however often it is called.
	public static void update()
	{
		if (lastFrame == Time.frameCount) return;
		lastFrame = Time.frameCount;
		foreach (LTDescr t in tweens.ToArray())
		{
			if (t.dead) continue;
			if (t.target == null) { Remove(t); continue; }
			if (!t.Step()) continue;
			Remove(t);
			if (t.onComplete != null) t.onComplete();
		}
	}

	internal static void Remove(LTDescr t) { t.dead = true; tweens.Remove(t); }

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr t in tweens.ToArray()) if (t.target == gameObject) Remove(t);
	}

	public static void cancel(GameObject gameObject, int uniqueId)
	{
		foreach (LTDescr t in tweens.ToArray()) if (t.target == gameObject && t.id == uniqueId) Remove(t);
	}

	public static bool isTweening(GameObject gameObject) { return tweens.Exists(t => t.target == gameObject); }

	static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
	{
		Init();
		LTDescr t = new LTDescr { id = ++nextId, target = target, time = time, begin = begin, apply = apply };
		tweens.Add(t);
		return t;
	}

	// A tween of a number read when the tween starts (after its delay).
	static LTDescr Number(GameObject target, float time, Func<float> get, Action<float> set, float to)
	{
		float from = 0f;
		return Add(target, time, () => from = get(), r => set(from + (to - from) * r));
	}

	static LTDescr Vector(GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
	{
		Vector3 from = Vector3.zero;
		return Add(target, time, () => from = get(), r => set(from + (to - from) * r));
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Vector(gameObject, time, () => tr.position, v => tr.position = v, to);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Vector(gameObject, time, () => tr.localPosition, v => tr.localPosition = v, to);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform tr = gameObject.transform;
		return Number(gameObject, time, () => tr.localPosition.x, x => { Vector3 p = tr.localPosition; p.x = x; tr.localPosition = p; }, to);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform tr = gameObject.transform;
		return Number(gameObject, time, () => tr.localPosition.y, y => { Vector3 p = tr.localPosition; p.y = y; tr.localPosition = p; }, to);
	}

	public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
	{
		LTSpline spline = new LTSpline(path);
		return Add(gameObject, time, null, r => gameObject.transform.position = spline.point(r));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Vector(gameObject, time, () => tr.localScale, v => tr.localScale = v, to);
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform tr = gameObject.transform;
		return Number(gameObject, time, () => tr.localEulerAngles.z, z => { Vector3 e = tr.localEulerAngles; e.z = z; tr.localEulerAngles = e; }, to);
	}

	// The alpha of a sprite's colour, or of the renderer's material colour.
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		Renderer ren = gameObject.renderer;
		SpriteRenderer sprite = ren as SpriteRenderer;
		return Number(gameObject, time, () => sprite != null ? sprite.color.a : ren.material.color.a, a =>
		{
			if (sprite != null) { Color s = sprite.color; s.a = a; sprite.color = s; }
			else { Color c = ren.material.color; c.a = a; ren.material.color = c; }
		}, to);
	}

	// Calls back after the delay, as a tween of nothing kept by the driver.
	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		Init();
		return Add(driver.gameObject, delayTime, null, r => { }).setOnComplete(callback);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, null, r => callOnUpdate(from + (to - from) * r));
	}

	public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		return Add(gameObject, time, null, r => callOnUpdate(new Color(from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r, from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r)));
	}

	// The eased share of the way (0 at the start, 1 at the end) for a share of the time t in 0..1.
	internal static float Ease(LeanTweenType type, float t)
	{
		const float pi = Mathf.PI;
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * pi / 2f);
			case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(t * pi)) / 2f;
			case LeanTweenType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case LeanTweenType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case LeanTweenType.easeOutElastic:
				return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * pi / 0.3f) + 1f;
			case LeanTweenType.easeSpring: // overshoots and settles
				return (Mathf.Sin(t * pi * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case LeanTweenType.punch: // out to the target and back, shaking, ending where it began
				return Mathf.Sin(t * pi * 3f) * (1f - t);
			default: return t;
		}
	}
}

// A smooth path through the points; the first and last points only steer its ends.
public class LTSpline
{
	readonly Vector3[] pts;

	public LTSpline(Vector3[] pts) { this.pts = pts; }

	// The point at share t (0..1) of the path, Catmull-Rom between the inner points.
	public Vector3 point(float t)
	{
		// Each segment between inner points gets an equal share of t whatever its length, so the
		// speed varies. LeanTween's LTSpline by default moves at constant speed along the whole
		// path.
		int segments = pts.Length - 3;
		int i = Mathf.Clamp((int)(t * segments), 0, segments - 1);
		float u = t * segments - i;
		Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	public void gizmoDraw()
	{
		Vector3 prev = point(0f);
		for (int i = 1; i <= 50; i++) { Vector3 p = point(i / 50f); Gizmos.DrawLine(prev, p); prev = p; }
	}
}

public static class LeanTest
{
	public static bool testsFinished;

	public static string formatB(string str) { return "<b>" + str + "</b>"; }

	public static void overview() { Debug.Log(formatB("Tests finished: ") + testsFinished); }
}
