// Stand-in for the Unity engine: the application, screen, device, PlayerPrefs (kept in a file under
// persistentDataPath), Resources (read from the game's Resources folder on disk) and WWW (real HTTP).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static class Application
	{
		/// <summary>
		/// These are fixed in this stub, which always reports an Android player build, where Unity
		/// reports the platform it actually runs on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This gives the name's index in Levels, or 0 for a name not listed there, where Unity
		/// gives the scene's build index.
		/// </summary>
		public static int loadedLevel { get { return Math.Max(0, Levels.IndexOf(loadedLevelName)); } }
		public static bool isLoadingLevel { get { return Engine.pendingScene != null; } }
		public static readonly List<string> Levels = new List<string>();
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quit;
		public static int targetFrameRate;
		public static bool runInBackground;

		public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); Engine.RequestScene(name); }
		public static void LoadLevel(int index) { LoadLevel(Levels[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Engine.pendingLoad = new AsyncOperation();
		}
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); openedURLs.Add(url); }
		public static void Quit() { Debug.Log("Quit"); quit = true; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static float dpi = 160f;
		public static int sleepTimeout;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public static class SystemInfo
	{
		public static string deviceName = Environment.MachineName;
		public static string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
		public static string deviceModel = "Android";
		public static string operatingSystem = "Android OS";
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Encoding.UTF8.GetString(Convert.FromBase64String(p[2]));
				values[p[1]] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
				+ Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)))));
		}

		static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		/// <summary>
		/// Every Set, DeleteKey and DeleteAll rewrites the file at once in this stub, where Unity
		/// keeps changes in memory until Save or quit.
		/// </summary>
		static void Put(string key, object value) { values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		// The game's Resources folders, copied beside the program by the build.
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textKinds = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).OrderBy(f => Asset(f, type) == null).FirstOrDefault();
			return file == null ? null : Asset(file, type);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Asset(f, type)).Where(a => a != null).ToArray();
		}

		// Text files give a TextAsset; any other file a blank asset of the asked type, named after the file.
		static Object Asset(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file).ToLowerInvariant();
			string key = file + "|" + type.Name;
			Object o;
			if (cache.TryGetValue(key, out o) && !o.destroyed) return o;
			if (textKinds.Contains(ext)) o = new TextAsset { bytes = File.ReadAllBytes(file) };
			else if (ext == ".prefab") o = GameObject.Asset(name);
			else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") o = new AudioClip();
			else if (ext == ".mat") o = new Material((Shader)null);
			else if (ext == ".ttf" || ext == ".fontsettings") o = new Font();
			else if (ext == ".png" || ext == ".jpg")
			{
				// Images give blank 4 by 4 textures and sounds give empty clips in this stub,
				// where Unity loads the file's pixels and samples.
				if (type == typeof(Sprite)) o = new Sprite(new Texture2D(4, 4) { name = name });
				else o = new Texture2D(4, 4);
			}
			if (o == null || !type.IsInstanceOfType(o)) return null;
			o.name = name;
			cache[key] = o;
			return o;
		}

		// Forgets the asset, so the next Load reads it afresh.
		public static void UnloadAsset(Object asset) { foreach (string k in cache.Where(kv => ReferenceEquals(kv.Value, asset)).Select(kv => kv.Key).ToList()) cache.Remove(k); }
		/// <summary>
		/// Nothing is freed in this stub, and the operation is done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
		}
	}

	// WWW over HttpClient, which also honours HttpClient.DefaultProxy; a body makes it a POST.
	public class WWW : IDisposable
	{
		readonly Task task;
		byte[] body;
		Texture2D tex;
		public string url { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub, where Unity reports fractions as the download
		/// runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			task = Fetch(url, postData, headers);
		}

		async Task Fetch(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key.ToString());
							req.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
						}
				using (var client = new HttpClient())
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers.Concat(res.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders = hs;
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
				body = new byte[0];
			}
		}

		public byte[] bytes { get { return isDone ? body ?? new byte[0] : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(bytes); }
				return tex;
			}
		}
		public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }
		/// <summary>
		/// This does nothing in this stub, so a request that has not finished keeps running, where
		/// Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}

	public class TouchScreenKeyboard
	{
		public string text;
		public bool active = true;
		public bool done;
		/// <summary>
		/// Nothing is shown in this stub, and the keyboard never takes typing or becomes done,
		/// where Unity's follows what the user types.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
		{
			Debug.Log("TouchScreenKeyboard opened");
			return new TouchScreenKeyboard { text = text };
		}
	}

	public static class Handheld
	{
		public static readonly List<string> moviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Debug.Log("Movie " + path);
			moviesPlayed.Add(path);
			return true;
		}
		public static void Vibrate() { }
	}
}
