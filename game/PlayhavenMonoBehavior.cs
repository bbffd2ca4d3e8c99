using UnityEngine;

public class PlayhavenMonoBehavior : MonoBehaviour {

	public string androidAppToken;
	public string androidAppSecret;
	public string gcmProjectNumber;
	
	public string iosAppToken;
	public string iosAppSecret;
	
	/**
	 * Set to true to have Playhaven automatically register for push notifications.
	 */
	public bool registerForPushNotifications = false;
	
	/**
	 * Performs initialization and requests an "app_open".
	 */
	void Start () {
		Playhaven.init(androidAppToken, androidAppSecret, gcmProjectNumber);
		Playhaven.requestAppOpen();
		if (registerForPushNotifications == true)
		{
			Playhaven.registerForPushNotifications();
		}
	}
}
