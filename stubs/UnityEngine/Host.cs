// Stand-in for the Unity engine: the host's side. On a phone the Unity player steps the frames,
// loads scene files and reads the touch screen; here the example and the tests do it through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace UnityHost
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		// Clears every object, scene builder, input and the clock; PlayerPrefs and Resources read the given folders.
		public static void Reset(string dataPath = null)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.openedURLs.Clear();
			Application.quit = false;
			Screen.width = 1280; Screen.height = 800;
			Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-data");
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
		}

		// A phone path on this machine: the phone's storage /sdcard/ is the data folder.
		public static string Phone(string path) { return path.StartsWith("/sdcard/") ? Path.Combine(Application.persistentDataPath, path.Substring(8)) : path; }

		// The scene file for a name: Application.LoadLevel clears the old scene and runs this builder.
		public static void Scene(string name, Action builder) { Engine.scenes[name] = builder; }

		// Builds objects as a scene file does: they wake (Awake, OnEnable) only when the builder returns.
		public static void Build(Action builder) { Engine.Build(builder); }

		public static void Load(string scene) { Application.LoadLevel(scene); Step(); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(FrameTime);
		}

		public static void Seconds(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime)); }

		// Steps until the condition holds, giving real time to network replies; false on timeout.
		public static bool StepUntil(Func<bool> condition, float realSeconds = 10f)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(realSeconds);
			while (!condition())
			{
				if (DateTime.UtcNow > end) return false;
				Step();
				Thread.Sleep(1);
			}
			return true;
		}

		// Sets a field or property, public or serialized private, as the scene file would.
		public static void Set(object target, string member, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
				PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null) { p.SetValue(target, value); return; }
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		public static T Get<T>(object target, string member)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return (T)f.GetValue(target);
				PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null) return (T)p.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		// Calls a method by name, as a message or a button's event does.
		public static object Send(object target, string method, object value = null) { return Engine.Call(target, method, value); }

		// The touch screen: fingers go down, move and lift at screen points (pixels, origin bottom left).
		public static void Down(int finger, Vector2 position) { Input.Down(finger, position); }
		public static void Move(int finger, Vector2 position) { Input.Move(finger, position); }
		public static void Up(int finger) { Input.Up(finger); }

		// A tap at a point: down for a few frames, as a finger is, then up.
		public static void Tap(Vector2 position, int finger = 0)
		{
			Down(finger, position); Step(3);
			Up(finger); Step();
		}

		// A finger drawn from one point to another over the given frames, then lifted.
		public static void Drag(Vector2 from, Vector2 to, int frames = 10, int finger = 0)
		{
			Down(finger, from); Step();
			for (int i = 1; i <= frames; i++) { Move(finger, from + (to - from) * (i / (float)frames)); Step(); }
			Up(finger); Step();
		}

		// Where a world point lands on screen through the main camera.
		public static Vector2 ScreenPoint(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

		public static void TapOn(Component target) { Tap(ScreenPoint(target.transform.position)); }

		public static void KeyDown(KeyCode key) { Input.KeyDown(key); }
		public static void KeyUp(KeyCode key) { Input.KeyUp(key); }
		public static void Press(KeyCode key) { KeyDown(key); Step(); KeyUp(key); Step(); }

		public static Vector3 Acceleration { get { return Input.acceleration; } set { Input.accel = value; } }
	}
}
