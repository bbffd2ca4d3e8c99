// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, wakes and enables
// them, and runs one frame at a time (Start, FixedUpdate with physics, Update, coroutines and
// Invoke, LateUpdate, OnGUI, image effects, end of frame, Destroy) on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Timer { public string method; public float at; public float rate; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		static int building;
		static readonly List<GameObject> built = new List<GameObject>();
		static float fixedClock;
		static int frameNumber;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			if (building > 0) { built.Add(g); g.asleep = true; }
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); doomed.Clear(); scenes.Clear(); built.Clear();
			pendingScene = null; pendingLoad = null; building = 0; fixedClock = 0f; frameNumber = 0;
		}

		// Objects made inside a build wait, inactive, until it ends; then all wake in order,
		// so the builder can set their fields first, as a scene file does.
		internal static void Build(Action builder)
		{
			building++;
			int from = built.Count;
			try { builder(); }
			finally
			{
				building--;
				List<GameObject> made = built.Skip(from).ToList();
				built.RemoveRange(from, built.Count - from);
				foreach (GameObject g in made) g.asleep = false;
				foreach (GameObject g in made) if (g.transform.parent == null || !made.Contains(g.transform.parent.gameObject)) g.Activate();
			}
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
			methods[key] = m;
			return m;
		}

		internal static bool Has(object target, string name) { return Method(target.GetType(), name) != null; }

		// Calls a message by name, filling what the method takes from the given value and defaults.
		internal static object Call(object target, string name, object value = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i == 0 && value != null ? value : (ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null));
			// An exception thrown by the called method leaves here with its own stack trace and
			// ends the whole frame, reaching whoever stepped it; Unity instead logs an exception
			// from a script message and goes on with the frame.
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		internal static void Wake(Component c)
		{
			if (c.awake || c.destroyed) return;
			c.awake = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		internal static void Enabled(Behaviour b, bool on)
		{
			if (b is MonoBehaviour && !b.destroyed) Call(b, on ? "OnEnable" : "OnDisable");
			if (on && b is AudioSource && ((AudioSource)b).playOnAwake && ((AudioSource)b).clip != null) ((AudioSource)b).Play();
			if (on && b is Animation && ((Animation)b).playAutomatically && ((Animation)b).clip != null) ((Animation)b).Play();
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
				.Where(b => b.enabled && b.awake && !b.destroyed).ToList();
		}

		static void Each(string message, bool needsStart = true)
		{
			foreach (MonoBehaviour b in Running())
				if ((b.started || !needsStart) && b.isActiveAndEnabled && !b.destroyed && Has(b, message)) Call(b, message);
		}

		static void Starts()
		{
			foreach (MonoBehaviour b in Running())
			{
				if (b.started || !b.isActiveAndEnabled) continue;
				b.started = true;
				object r = Call(b, "Start");
				if (r is IEnumerator) StartRoutine(b, (IEnumerator)r, "Start");
			}
		}

		// One frame of the player loop.
		internal static void Frame(float dt)
		{
			if (pendingScene != null) LoadScene();
			frameNumber++;
			Time.Advance(dt);
			Input.BeginFrame();
			Starts();
			fixedClock += Time.deltaTime;
			// Nothing caps the time owed here, unlike Unity's Time.maximumDeltaTime: a long dt
			// runs every fixed step it covers, roughly dt divided by fixedDeltaTime FixedUpdate
			// and physics steps in a single frame.
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedClock -= Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(r => r.waiting is WaitForFixedUpdate);
			}
			Input.MouseEvents();
			Starts();
			Each("Update");
			Resume(r => r.waiting == null || r.waiting is WaitForSeconds || r.waiting is Coroutine || r.waiting is WWW || r.waiting is AsyncOperation);
			Timers();
			Each("LateUpdate");
			GUI.Pass();
			Camera.RenderAll();
			Resume(r => r.waiting is WaitForEndOfFrame);
			// Objects handed to Destroy leave only here, after LateUpdate, rendering and the
			// end-of-frame coroutines, so Live and Running still return them for the rest of the
			// frame; Unity removes them before rendering.
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingLoad != null) pendingLoad.isDone = true;
			if (pendingScene != null) LoadScene();
			Input.EndFrame();
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Action builder;
			if (scenes.TryGetValue(name, out builder)) Build(builder);
			foreach (MonoBehaviour b in Running()) Call(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, method = method };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			owner.routines.Add(c);
			Advance(c);
			return c;
		}

		static bool Waiting(Coroutine c)
		{
			object w = c.waiting;
			if (w is WaitForSeconds) return Time.time < c.until;
			if (w is Coroutine) return !((Coroutine)w).done;
			if (w is WWW) return !((WWW)w).isDone;
			if (w is AsyncOperation) return !((AsyncOperation)w).isDone;
			return false;
		}

		static void Resume(Func<Coroutine, bool> phase)
		{
			foreach (MonoBehaviour b in Live().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToList())
			{
				b.routines.RemoveAll(r => r.done);
				foreach (Coroutine c in b.routines.ToArray())
					if (!c.done && c.frame < frameNumber && phase(c) && !Waiting(c)) Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.frame = frameNumber;
			while (!c.done)
			{
				if (c.owner.destroyed) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				if (!top.MoveNext())
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waiting = y is YieldInstruction || y is WWW ? y : null;
				if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
				if (y is WaitForEndOfFrame) c.frame = frameNumber - 1;
				break;
			}
		}

		internal static void StopRoutines(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) { foreach (Coroutine c in b.routines) c.done = true; b.routines.Clear(); }
		}

		static void Timers()
		{
			foreach (MonoBehaviour b in Live().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToList())
				foreach (Timer t in b.timers.ToArray())
				{
					if (t.at > Time.time || b.destroyed || !b.timers.Contains(t)) continue;
					if (t.rate < 0f) b.timers.Remove(t);
					else t.at += Mathf.Max(t.rate, Time.deltaTime);
					Call(b, t.method);
				}
		}

		internal static void ScheduleDestroy(Object o, float at) { doomed.Add(new KeyValuePair<Object, float>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) g.Deactivate();
				StopRoutines(g);
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) if (c.awake && c is MonoBehaviour) Call(c, "OnDestroy");
				foreach (Component c in g.components) c.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp is Behaviour && ((Behaviour)comp).enabled && comp.awake && comp.gameObject.activeInHierarchy) Enabled((Behaviour)comp, false);
				if (comp is MonoBehaviour) { foreach (Coroutine c in ((MonoBehaviour)comp).routines) c.done = true; if (comp.awake) Call(comp, "OnDestroy"); }
				comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}

		// Instantiate: copies the hierarchy and the fields a scene file keeps, pointing references
		// inside the copied hierarchy at their copies; then the copy wakes.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, null, map);
			foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			foreach (GameObject g in map.Values.OfType<GameObject>()) g.asleep = building > 0;
			if (building > 0) built.Add(root);
			else root.Activate();
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { layer = src.layer, tag = src.tag, asleep = true, selfActive = src.selfActive };
			objects.Add(g);
			map[src] = g;
			foreach (Component c in src.components)
			{
				Component n = c is Transform ? (Component)new Transform() : (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			if (parent != null) { ((Transform)map[src.transform]).SetParentRaw(parent); }
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly HashSet<string> engineOnly = new HashSet<string> { "owner", "awake", "started", "routines", "timers", "children", "parentT", "destroyed", "keepOnLoad", "asleep", "selfActive" };

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engineOnly.Contains(f.Name) || f.IsInitOnly && !engineType || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			// Any other reference, such as an instance of a Serializable class or a Dictionary, is
			// shared by the original and the copy here; Unity copies serializable class instances
			// by value and leaves fields it cannot serialize at their defaults.
			return v;
		}
	}
}
