using UnityEngine;

public class PNGEncoder
{
		public static AndroidJavaObject plugin;

		static PNGEncoder ()
		{
				#if UNITY_ANDROID
				plugin = new AndroidJavaObject ("com.nortator.PNGEncoder");
				#endif
		}

		public static void EncodeAndSave (Texture2D texture, string fileName)
		{
				var colors = texture.GetPixels32 ();
				byte[] bytes = new byte[colors.Length * 3];
				int index = 0;
				foreach (Color32 c in colors) {
						bytes [index++] = c.r;
						bytes [index++] = c.g;
						bytes [index++] = c.b;
				}
				var args = new object[] { bytes, texture.width, texture.height, fileName };
				plugin.Call ("EncodeAndSave", args);
		}
}
