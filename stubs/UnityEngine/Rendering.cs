// Stand-in for the Unity engine: rendering kept as state (renderers, materials, textures with
// pixels and PNG encoding, text meshes, particles), cameras with their screen/world mapping, the
// immediate-mode GUI, and image effects called each frame with render textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>
	/// Find always gives a new shader with the requested name (and isSupported is always true),
	/// unlike Unity, where Find returns null when no shader of that name exists.
	/// </summary>
	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
		public Material(string contents) : this(Shader.Find(contents)) { }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_Offset", Vector2.zero); } set { props["_MainTex_ST_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST_Scale", Vector2.one); } set { props["_MainTex_ST_Scale"] = value; } }
		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) ? (T)v : fallback; }
		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float f) { props[name] = f; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public bool HasProperty(string name) { return props.ContainsKey(name); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
		public bool Resize(int w, int h, TextureFormat format, bool mipmap) { this.format = format; return Resize(w, h); }
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color[] GetPixels() { return pixels.Select(c => (Color)c).ToArray(); }
		public void SetPixels(Color[] colors) { for (int i = 0; i < Math.Min(colors.Length, pixels.Length); i++) pixels[i] = colors[i]; }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>
		/// Does nothing because the pixels live only in this array, whereas Unity's Apply uploads
		/// the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		// The screen has no pixels here: what is read is the cameras' background colour.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Camera cam = Camera.main;
			Color32 c = cam != null ? (Color32)cam.backgroundColor : new Color32(0, 0, 0, 255);
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, c);
		}
		public byte[] EncodeToPNG()
		{
			var rgba = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++) { rgba[i * 4] = pixels[i].r; rgba[i * 4 + 1] = pixels[i].g; rgba[i * 4 + 2] = pixels[i].b; rgba[i * 4 + 3] = pixels[i].a; }
			return Png.Encode(width, height, rgba, 4);
		}
		// Takes the image's size from its PNG or JPEG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Png.Size(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}
	}

	// PNG writing (and reading the size of PNG and JPEG files) for the textures and the device plugins.
	public static class Png
	{
		public static byte[] Encode(int width, int height, byte[] data, int channels)
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				raw.Write(data, y * width * channels, width * channels);
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			WriteInt(ihdr, width); WriteInt(ihdr, height);
			ihdr.Write(new byte[] { 8, (byte)(channels == 4 ? 6 : 2), 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public static bool Size(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 137 && d[1] == 80)
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			for (int i = 2; d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length; i += 2 + (d[i + 2] << 8 | d[i + 3]))
				if (d[i] == 0xFF && d[i + 1] >= 0xC0 && d[i + 1] <= 0xC2)
				{
					h = d[i + 5] << 8 | d[i + 6];
					w = d[i + 7] << 8 | d[i + 8];
					return true;
				}
			return false;
		}

		static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(head, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		// What the last Blit drew into this texture, and with which material.
		public Texture lastSource;
		public Material lastMaterial;
		public int blits;
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		/// <summary>
		/// Each call makes a fresh texture and ReleaseTemporary does nothing, unlike Unity, which
		/// hands out and takes back temporary textures from a shared pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth = 0) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public bool Create() { return true; }
		public void Release() { }
	}

	public static class Graphics
	{
		public static RenderTexture screen = new RenderTexture(1280, 800, 24);
		/// <summary>
		/// Nothing is drawn: the call only records the source, material and a running count on the
		/// target, which is Graphics.screen when dest is null.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
		{
			RenderTexture target = dest ?? screen;
			target.lastSource = source;
			target.lastMaterial = mat;
			target.blits++;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Sprite(Texture2D texture) { this.texture = texture; rect = new Rect(0, 0, texture.width, texture.height); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture) { rect = rect }; }
		/// <summary>
		/// Sized at 100 pixels per unit and centred on zero whatever pivot Create was given (Create
		/// ignores it), while Unity places the bounds by the sprite's pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f)); } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		/// <summary>
		/// Always a unit box at the origin, while Unity's mesh bounds follow the vertices.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh = new Mesh();
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material((Shader)null) };
		bool instanced;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool castShadows, receiveShadows;
		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
		// The first read of material or materials gives this renderer its own copies, as Unity does;
		// material is the first of materials.
		public Material[] materials
		{
			get
			{
				if (!instanced) { sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray(); instanced = true; }
				return sharedMaterials;
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		/// <summary>
		/// Only enabled and active here, whereas Unity's isVisible tells whether any camera
		/// actually sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Built from the transform's position and scale, not from any mesh or sprite the renderer
		/// draws.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f, startWidth = 1f, endWidth; }
	public class LineRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Font : Object
	{
		public Material material = new Material((Shader)null);
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ, tabSize = 4f;
		public int fontSize;
		public FontStyle fontStyle;
		public bool richText = true;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public Material material = new Material((Shader)null);
	}

	/// <summary>
	/// No particles are simulated: particleCount changes only through Emit and Clear, and Play,
	/// Stop and Pause only flip isPlaying.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool playOnAwake = true;
		public bool loop = true;
		public float emissionRate = 10f, startSize = 1f, startSpeed = 5f, duration = 5f;
		public Color startColor = Color.white;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Pause(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		float? fixedAspect;
		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
		public void ResetAspect() { fixedAspect = null; }
		/// <summary>
		/// Always the full screen size whatever rect or targetTexture says, while Unity scales
		/// these by the camera's viewport rect or its target.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); } }
		public static Camera current;

		// A screen point as a point in the camera's own space, at the given depth.
		Vector3 Local(Vector3 screen, float z)
		{
			float x = screen.x / Screen.width * 2f - 1f, y = screen.y / Screen.height * 2f - 1f;
			if (orthographic) return new Vector3(x * orthographicSize * aspect, y * orthographicSize, z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(x * t * aspect * z, y * t * z, z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			if (orthographic) return new Ray(transform.position + transform.rotation * Local(screen, 0f), transform.forward);
			// The ray starts at the camera's position, whereas Unity starts a perspective camera's
			// ray on the near clip plane.
			return new Ray(transform.position, transform.rotation * Local(screen, 1f));
		}
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * Local(screen, screen.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float x, y;
			if (orthographic) { x = l.x / (orthographicSize * aspect); y = l.y / orthographicSize; }
			else
			{
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				x = l.x / (l.z * t * aspect); y = l.y / (l.z * t);
			}
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, l.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 s = WorldToScreenPoint(world);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		// Draws the frame: each image effect on the camera takes the previous one's output.
		public void Render()
		{
			current = this;
			RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
			Graphics.Blit(null, source);
			MonoBehaviour[] effects = GetComponents<MonoBehaviour>().Where(b => b.enabled && Engine.Has(b, "OnRenderImage")).ToArray();
			for (int i = 0; i < effects.Length; i++)
			{
				RenderTexture dest = i == effects.Length - 1 ? targetTexture : new RenderTexture(Screen.width, Screen.height, 0);
				effects[i].GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					.Invoke(effects[i], new object[] { source, dest });
				source = dest;
			}
			current = null;
		}

		internal static void RenderAll() { foreach (Camera c in allCameras) c.Render(); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// The immediate-mode GUI: OnGUI runs once a frame; a button answers true on the frame a touch
	// is lifted inside it (GUI coordinates start at the top left).
	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static readonly List<string> drawn = new List<string>();
		static bool click;
		static Vector2 point;

		internal static void Pass()
		{
			drawn.Clear();
			click = Input.GetMouseButtonUp(0);
			point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			foreach (MonoBehaviour b in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.started && Engine.Has(b, "OnGUI")).ToList())
				Engine.Call(b, "OnGUI");
		}
		public static bool Button(Rect position, string text) { drawn.Add(text); return enabled && click && position.Contains(point); }
		public static bool Button(Rect position, Texture image) { return Button(position, image == null ? "" : image.name); }
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Box(Rect position, string text) { drawn.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
