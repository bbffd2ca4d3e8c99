// Stand-in for the iTween library: each call adds an iTween component to the target that tweens
// position, scale, rotation or renderer colour over the frames in its Update (delay, time or speed,
// ease type, loop type, islocal, ignoretimescale), then sends "oncomplete" by name and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutExpo, easeInOutExpo, easeOutElastic, linear, spring }
	public enum LoopType { none, loop, pingPong }

	string kind;
	Hashtable args = new Hashtable();
	float delay, time, run;
	bool begun, back, local, unscaled;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop;
	Vector3[] points;
	Renderer[] renderers;
	float[] alphas;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	/// <summary>
	/// Only alpha is tweened for the colour kind: Apply moves each renderer's alpha towards args
	/// "a" (1 when absent) and ignores any colour given, unlike iTween's ColorTo, which also
	/// changes red, green and blue.
	/// </summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, "color", args);
		t.args["a"] = t.args.Contains("alpha") ? t.args["alpha"] : t.args["amount"];
	}
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "punchposition", args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punchrotation", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchscale", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shakerotation", args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) DestroyImmediate(t);
	}

	// Keys are read case-insensitively ("OnComplete", "easeType"), numbers of any type as float.
	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		foreach (DictionaryEntry a in args) t.args[a.Key.ToString().ToLower()] = a.Value;
		t.delay = t.F("delay", 0f);
		t.time = t.F("time", 1f);
		t.local = t.args["islocal"] is bool && (bool)t.args["islocal"];
		t.unscaled = t.args["ignoretimescale"] is bool && (bool)t.args["ignoretimescale"];
		object e = t.args["easetype"];
		if (e != null) t.ease = e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e) : (EaseType)e;
		if (t.args["looptype"] != null) t.loop = (LoopType)t.args["looptype"];
		return t;
	}

	float F(string key, float fallback) { return args[key] == null ? fallback : Convert.ToSingle(args[key]); }

	Vector3 To(Vector3 from, string key)
	{
		Vector3 v = args[key] is Vector3 ? (Vector3)args[key] : from;
		return new Vector3(F("x", v.x), F("y", v.y), F("z", v.z));
	}

	// Starts after the delay: reads where the object is now and what it goes to.
	void Begin()
	{
		begun = true;
		foreach (iTween o in GetComponents<iTween>()) if (o != this && o.begun && o.kind == kind) DestroyImmediate(o);
		Vector3 from = kind == "color" ? Vector3.zero : Read();
		if (kind == "move" && args["path"] is Vector3[])
		{
			var path = (Vector3[])args["path"];
			points = new Vector3[path.Length + 1];
			points[0] = from;
			path.CopyTo(points, 1);
		}
		else if (kind == "move") points = new[] { from, To(from, "position") };
		else if (kind == "scale") points = new[] { from, To(from, "scale") };
		else if (kind == "rotate")
		{
			Vector3 to = To(from, "rotation");
			points = new[] { from, from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z)) };
		}
		else if (kind == "color")
		{
			renderers = GetComponentsInChildren<Renderer>(true);
			alphas = Array.ConvertAll(renderers, r => r.material.color.a);
		}
		else points = new[] { from, To(Vector3.zero, "amount") };
		if (args["speed"] != null && points != null) time = Length() / F("speed", 1f);
	}

	void Update()
	{
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun) { if ((delay -= dt) > 0f) return; Begin(); }
		else run += dt;
		float p = time > 0f ? run / time : 1f;
		if (p < 1f) { Apply(back ? 1f - p : p); return; }
		Apply(back ? 0f : 1f);
		if (loop == LoopType.none) DestroyImmediate(this);
		else { run = 0f; back = loop == LoopType.pingPong && !back; }
		if (args["oncomplete"] is string)
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float p)
	{
		if (kind == "color")
		{
			float f = Ease(p), a = F("a", 1f);
			for (int i = 0; i < renderers.Length; i++)
			{
				Color c = renderers[i].material.color;
				c.a = alphas[i] + (a - alphas[i]) * f;
				renderers[i].material.color = c;
			}
		}
		else if (kind.StartsWith("punch")) Write(points[0] + points[1] * (p >= 1f ? 0f : Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 2f * Mathf.PI / 0.3f)));
		else if (kind == "shakerotation")
		{
			Vector3 m = points[1] * (p < 1f ? 1f - p : 0f);
			Write(points[0] + new Vector3(UnityEngine.Random.Range(-m.x, m.x), UnityEngine.Random.Range(-m.y, m.y), UnityEngine.Random.Range(-m.z, m.z)));
		}
		else Write(Along(Ease(p)));
	}

	// The point a fraction f of the way along the points, by length (beyond the ends for overshoot).
	Vector3 Along(float f)
	{
		if (f == 1f) return points[points.Length - 1];
		float d = f * Length();
		for (int i = 1; i < points.Length; i++)
		{
			float s = Vector3.Distance(points[i - 1], points[i]);
			if (d <= s || i == points.Length - 1) return s > 0f ? points[i - 1] + (points[i] - points[i - 1]) * (d / s) : points[i];
			d -= s;
		}
		return points[0];
	}

	float Length()
	{
		float sum = 0f;
		for (int i = 1; i < points.Length; i++) sum += Vector3.Distance(points[i - 1], points[i]);
		return sum;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, 10f - 20f * t);
			case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : 1f + Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f);
			default: return 1f - Mathf.Cos(2.5f * Mathf.PI * t) * (1f - t) * (1f - t); // spring: overshoots, settles
		}
	}

	Vector3 Read()
	{
		Transform t = transform;
		if (kind == "move" || kind == "punchposition") return local ? t.localPosition : t.position;
		if (kind == "scale" || kind == "punchscale") return t.localScale;
		return local ? t.localEulerAngles : t.eulerAngles;
	}

	void Write(Vector3 v)
	{
		Transform t = transform;
		if (kind == "move" || kind == "punchposition") { if (local) t.localPosition = v; else t.position = v; }
		else if (kind == "scale" || kind == "punchscale") t.localScale = v;
		else if (local) t.localEulerAngles = v;
		else t.eulerAngles = v;
	}
}
