// Stand-in for the Unity engine: audio and animation kept as state. Playing a clip keeps
// isPlaying true for the clip's length (or until stopped when it loops), on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AudioClip : Object
	{
		public float length = 1f;
		public int samples, frequency = 44100, channels = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioClip lastOneShot;
		float startedAt = float.NaN;
		public bool isPlaying { get { return !float.IsNaN(startedAt) && clip != null && (loop || Time.time - startedAt < clip.length); } }
		public float time { get { return isPlaying ? (Time.time - startedAt) % Mathf.Max(clip.length, 0.0001f) : 0f; } set { startedAt = Time.time - value; } }
		public void Play() { startedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and playback starts at once, whereas Unity waits the given number
		/// of samples first.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = float.NaN; }
		/// <summary>
		/// Pause forgets the position just as Stop does, so time reads 0 afterwards, while Unity
		/// keeps the position so playback can resume.
		/// </summary>
		public void Pause() { startedAt = float.NaN; }
		/// <summary>
		/// Nothing plays here: the clip is only kept in lastOneShot, while Unity plays it on this
		/// source at the given volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { lastOneShot = c; }
		/// <summary>
		/// Empty here, while Unity creates a temporary object at the position that plays the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal float startedAt = float.NaN;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }
		public float speed = 1f;
		public float weight = 1f;
		public WrapMode wrapMode;
		public bool enabled { get { return !float.IsNaN(startedAt); } set { if (!value) startedAt = float.NaN; else if (!enabled) startedAt = Time.time; } }
		public float time
		{
			get { return enabled ? (Time.time - startedAt) * speed : 0f; }
			set { startedAt = Time.time - (speed == 0f ? 0f : value / speed); }
		}
		public float normalizedTime { get { return length <= 0f ? 0f : time / length; } set { time = value * length; } }
		WrapMode Wrap { get { return wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip.wrapMode; } }
		internal bool Playing { get { return enabled && (Wrap == WrapMode.Loop || Wrap == WrapMode.PingPong || Wrap == WrapMode.ClampForever || time < length); } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip c, string name)
		{
			states[name] = new AnimationState { owner = this, name = name, clip = c };
			if (clip == null) clip = c;
		}
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		void Next()
		{
			while (queued.Count > 0 && !states.Values.Any(s => s.Playing)) Play(queued.Dequeue());
		}
		public bool isPlaying { get { Next(); return states.Values.Any(s => s.Playing); } }
		public bool IsPlaying(string name) { Next(); AnimationState s = this[name]; return s != null && s.Playing; }

		public bool Play() { return clip != null && Play(states.First(s => s.Value.clip == clip).Key); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states.Values) o.enabled = false;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// No fade happens here: the state switches at once and every other state stops, unlike
		/// Unity, which fades over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
		/// <summary>
		/// Unlike Unity, which fades this state's weight toward targetWeight and leaves other
		/// states playing, this stops all other states.
		/// </summary>
		public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f) { Play(name); }
		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(name); else queued.Enqueue(name);
			return this[name];
		}
		public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(name, queue, mode); }
		public void Stop() { queued.Clear(); foreach (AnimationState s in states.Values) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
		/// <summary>
		/// Empty here, while Unity applies the current animation state to the object.
		/// </summary>
		public void Sample() { }
		public void Rewind() { foreach (AnimationState s in states.Values) if (s.enabled) s.time = 0f; }
	}

	public class AnimationEvent { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public string state;
		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) ? (T)v : default(T); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		/// <summary>
		/// Only the name is kept; layer and normalizedTime are ignored, while Unity starts that
		/// state at the given normalized time.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// A curve through its keys, evaluated as Unity does: Hermite segments from the keys' tangents,
	// clamped at the ends.
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public int length { get { return keys.Length; } }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < t) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float k = (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0f, k), new Keyframe(t1, v1, k, 0f));
		}
	}

	public struct GradientColorKey { public Color color; public float time; }
	public struct GradientAlphaKey { public float alpha, time; }

	// Colours blended between the keys around the given time.
	public class Gradient
	{
		GradientColorKey[] colors = new GradientColorKey[0];
		GradientAlphaKey[] alphas = new GradientAlphaKey[0];
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { colors = colorKeys.OrderBy(k => k.time).ToArray(); alphas = alphaKeys.OrderBy(k => k.time).ToArray(); }
		public Color Evaluate(float t)
		{
			Color c = Color.white;
			for (int i = 0; i < colors.Length; i++)
				if (i == 0 || colors[i - 1].time < t) c = i == 0 || t >= colors[i].time ? colors[i].color : Color.Lerp(colors[i - 1].color, colors[i].color, (t - colors[i - 1].time) / (colors[i].time - colors[i - 1].time));
			float a = 1f;
			for (int i = 0; i < alphas.Length; i++)
				if (i == 0 || alphas[i - 1].time < t) a = i == 0 || t >= alphas[i].time ? alphas[i].alpha : Mathf.Lerp(alphas[i - 1].alpha, alphas[i].alpha, (t - alphas[i - 1].time) / (alphas[i].time - alphas[i - 1].time));
			c.a = a;
			return c;
		}
	}
}
