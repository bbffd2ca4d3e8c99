// Stand-in for the Google Play Games plugin (PlayGamesPlatform) and Unity's Social API: sign-in.
// It answers "not signed in": authentication and achievement reports fail.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { UnityEngine.Debug.Log("PlayGamesPlatform.Activate"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public string userName = "";
			public string id = "";

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social.localUser.Authenticate: not signed in");
				callback(false);
			}
		}

		public static readonly LocalUser localUser = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress + ": not signed in");
			callback(false);
		}
	}
}
