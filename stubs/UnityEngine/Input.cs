// Stand-in for the Unity engine: the simulated clock, the log, and input as an Android phone gives
// it (touches with phases, touch 0 also driving the mouse functions, keys, acceleration).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// This never restarts on a scene load and gives the same value as time, while Unity counts
		/// from the last level load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// This grows by the simulated frame time, not by the wall clock as Unity's does, so it
			// stands still between steps.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		public static bool quiet = Environment.GetEnvironmentVariable("UNITY_LOG") == null;
		public static readonly List<string> lines = new List<string>();
		static void Write(string kind, object message)
		{
			string line = kind + message;
			lines.Add(line);
			if (lines.Count > 2000) lines.RemoveAt(0);
			if (!quiet) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogError(object message, Object context) { Write("error: ", message); }
		public static void LogException(Exception e) { Write("exception: ", e); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c = default(Color), float d = 0f) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c = default(Color), float d = 0f) { }
		public static void Break() { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		class Finger { public int id; public Vector2 pos, last, began; public bool down = true, fresh = true, lifted; }
		static readonly List<Finger> fingers = new List<Finger>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressing = new HashSet<KeyCode>(), releasing = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		internal static Vector3 accel = new Vector3(0f, 0f, -1f);
		static Vector3 mouse;
		static bool mouseDown, mouseUp, mouseHeld;
		static GameObject mouseTarget;

		public static bool multiTouchEnabled = true;
		public static Vector3 acceleration { get { return accel; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetKey(string key) { return GetKey(Code(key)); }
		public static bool GetKeyDown(string key) { return GetKeyDown(Code(key)); }
		public static bool GetKeyUp(string key) { return GetKeyUp(Code(key)); }
		public static bool anyKeyDown { get { return pressed.Count > 0 || mouseDown; } }
		public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
		/// <summary>
		/// This always returns 0; Unity reads the axis from its input settings and the keys.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; }
		static KeyCode Code(string key)
		{
			if (key == "space") return KeyCode.Space;
			if (key == "escape") return KeyCode.Escape;
			if (key == "up") return KeyCode.UpArrow;
			if (key == "down") return KeyCode.DownArrow;
			// Only these four lowercase names are translated; other Unity key names such as "left"
			// or "right" go to Enum.Parse, which throws for them, while Unity accepts them.
			return (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
		}

		internal static void Reset()
		{
			fingers.Clear(); held.Clear(); pressed.Clear(); released.Clear(); pressing.Clear(); releasing.Clear();
			current = new Touch[0]; accel = new Vector3(0f, 0f, -1f); mouse = Vector3.zero;
			mouseDown = mouseUp = mouseHeld = false; mouseTarget = null; multiTouchEnabled = true;
		}

		internal static void Down(int id, Vector2 p) { fingers.RemoveAll(f => f.id == id); fingers.Add(new Finger { id = id, pos = p, last = p, began = p }); }
		internal static void Move(int id, Vector2 p) { foreach (Finger f in fingers.Where(f => f.id == id)) f.pos = p; }
		internal static void Up(int id) { foreach (Finger f in fingers.Where(f => f.id == id)) f.lifted = true; }
		internal static void KeyDown(KeyCode k) { pressing.Add(k); }
		internal static void KeyUp(KeyCode k) { releasing.Add(k); }

		// The phases this frame sees: Began once, then Moved or Stationary, Ended once after the lift.
		internal static void BeginFrame()
		{
			var list = new List<Touch>();
			foreach (Finger f in fingers)
			{
				TouchPhase phase = f.fresh ? TouchPhase.Began : f.lifted ? TouchPhase.Ended : f.pos != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
				// tapCount is always 1 here; Unity counts quick repeated taps.
				list.Add(new Touch { fingerId = f.id, position = f.pos, deltaPosition = f.fresh ? Vector2.zero : f.pos - f.last, deltaTime = Time.deltaTime, tapCount = 1, phase = phase });
				f.fresh = false;
				f.last = f.pos;
			}
			current = list.ToArray();
			Finger first = fingers.FirstOrDefault(f => f.id == 0) ?? fingers.FirstOrDefault();
			mouseDown = mouseUp = false;
			if (first != null)
			{
				mouse = first.pos;
				mouseDown = current.Any(t => t.fingerId == first.id && t.phase == TouchPhase.Began);
				mouseUp = first.lifted;
				mouseHeld = !first.lifted;
			}
			else mouseHeld = false;
			foreach (KeyCode k in pressing) { held.Add(k); pressed.Add(k); }
			foreach (KeyCode k in releasing) { held.Remove(k); released.Add(k); }
			pressing.Clear(); releasing.Clear();
		}

		internal static void EndFrame()
		{
			fingers.RemoveAll(f => f.lifted);
			pressed.Clear(); released.Clear();
		}

		// OnMouseDown and OnMouseUp on the object under the mouse, through the main camera.
		internal static void MouseEvents()
		{
			if (!mouseDown && !mouseUp) return;
			Camera cam = Camera.main;
			if (mouseDown && cam != null)
			{
				RaycastHit hit;
				mouseTarget = Physics.Raycast(cam.ScreenPointToRay(mouse), out hit, cam.farClipPlane, ~(1 << 2)) ? hit.collider.gameObject : null;
				if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			if (mouseUp && mouseTarget != null)
			{
				if (mouseTarget) mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				mouseTarget = null;
			}
		}
	}
}
