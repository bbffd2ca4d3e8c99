// Stand-in for the Playhaven ads SDK: the calls are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class Playhaven
{
	public static readonly List<string> calls = new List<string>();

	static void Record(string call) { calls.Add(call); Debug.Log("Playhaven." + call); }

	public static void init(string token, string secret, string gcmProjectNumber) { Record("init " + token + " " + secret + " " + gcmProjectNumber); }
	public static void requestAppOpen() { Record("requestAppOpen"); }
	public static void registerForPushNotifications() { Record("registerForPushNotifications"); }
}
