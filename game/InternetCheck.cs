using UnityEngine;

public class InternetCheck
{
		public static AndroidJavaObject plugin;

		static InternetCheck ()
		{
				#if UNITY_ANDROID
				plugin = new AndroidJavaObject ("com.nortator.InternetCheck");
				#endif
		}

		public static bool Check ()
		{
				return Application.internetReachability != NetworkReachability.NotReachable;
		}

}
