// Stand-in for the Android device plugins: Prime31's EtceteraAndroid, the EtcetraBlok helper and
// Unity's AndroidJavaObject bridge with the game's Java classes ("com.nortator.PNGEncoder" writes the
// PNG file, "com.nortator.InternetCheck" is only created). They do their work on this machine:
// the gallery is the folder persistentDataPath/Gallery; web views, toasts and notifications are logged and recorded.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class EtceteraAndroid
{
	public static readonly List<string> calls = new List<string>();

	static void Record(string call) { calls.Add(call); Debug.Log("EtceteraAndroid." + call); }

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		Record("saveImageToGallery " + pathToPhoto + " " + title);
		if (!File.Exists(pathToPhoto)) return false;
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		string file = Path.Combine(gallery, title);
		for (int k = 1; File.Exists(file); k++)
			file = Path.Combine(gallery, Path.GetFileNameWithoutExtension(title) + "-" + k + Path.GetExtension(title));
		File.Copy(pathToPhoto, file);
		return true;
	}

	public static void showWebView(string url) { Record("showWebView " + url); }

	public static void cancelNotification(int notificationId) { Record("cancelNotification " + notificationId); }
}

public static class EtcetraBlok
{
	public static readonly List<string> calls = new List<string>();
	static string language;

	public static bool isSDCardMounted { get { return true; } }

	// The device's language as a lowercase ISO 639-2 code ("eng", "por"), as Java's Locale gives it;
	// follows Application.systemLanguage unless set.
	public static string systemLanguage
	{
		get
		{
			if (language != null) return language;
			CultureInfo c = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(x => x.EnglishName == Application.systemLanguage.ToString());
			return c == null ? "" : c.ThreeLetterISOLanguageName;
		}
		set { language = value; }
	}

	public static void showToastNotification(string text, int duration)
	{
		calls.Add("showToastNotification " + text);
		Debug.Log("Toast: " + text);
	}
}

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject " + className);
		}

		public void Call(string methodName, params object[] args)
		{
			if (className == "com.nortator.PNGEncoder" && methodName == "EncodeAndSave")
			{
				// RGB bytes with the bottom row first, as GetPixels32 gives them; the file name is absolute or under persistentDataPath.
				string file = Path.Combine(Application.persistentDataPath, (string)args[3]);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, Png.Encode((int)args[1], (int)args[2], (byte[])args[0], 3));
				return;
			}
			Debug.LogWarning("AndroidJavaObject " + className + " has no method " + methodName);
		}
	}
}
