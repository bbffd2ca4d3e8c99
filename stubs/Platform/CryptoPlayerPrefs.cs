// Stand-in for the ZKW CryptoPlayerPrefs plugin (an encrypting PlayerPrefs) and its namespaces
// ZKWCryptoPlayerPrefs and Zack.ZKWCore.Cryptographer: the values are kept plain in PlayerPrefs.
// The class is global because most callers use it without a using directive.
using UnityEngine;

public static class CryptoPlayerPrefs
{
	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
}

// Callers only import these namespaces.
namespace ZKWCryptoPlayerPrefs
{
	internal static class Placeholder { }
}

namespace Zack.ZKWCore.Cryptographer
{
	internal static class Placeholder { }
}
