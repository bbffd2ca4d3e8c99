/*
 * Drives the startup scene. It signs in to Google Play Games, waits one second, registers the
 * device with the server, then loads the server configuration and moves to the main menu. Each web
 * failure shows the no-connection popup, whose reload button reruns the step that failed. Both
 * server replies are stored in UserInfo before the next step starts.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using GooglePlayGames;

public class Login : MonoBehaviour 
{
	[SerializeField]
	private UIResponse loginResponse;
	[SerializeField]
	private CMTransition transitionIn;
	[SerializeField]
	private CMTransition transitionOut;
	[SerializeField]
	private Renderer black;

	void Awake()
	{
		LocalizationManager.Init();
		loginResponse.Setup();
		// Setup registers the popup as the static UIResponse instance, so this reference is not
		// needed afterwards.
		loginResponse = null;

		transitionIn.StartTransition();
	}
	
	IEnumerator Start () 
	{
		APIUserLoad();
		yield return new WaitForSeconds(1f);
		LoginUserQuery();
	}
	
	void LoginUserQuery()
	{
		UserInfo.userName = PlayerPrefs.GetString("MyName", SystemInfo.deviceName);
		Hashtable form = new Hashtable();
		form.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
		form.Add("name", UserInfo.userName);
		
		StartCoroutine(
			Web.QUERY(
				Web.baseURL + "/api/create_user", 
				form, 
				OnCreateSuccess, 
				OnCreateError, 
				Web.method.POST));
	}
	
	void OnCreateSuccess(string response)
	{
		Debug.Log(response);
		UserInfo.newInfo = new NewInfo(response);
		ParametersQuery();
	}
	
	void OnCreateError(string error)
	{
		UIResponse.Show(UIResponse.Response.NoInternet, LoginUserQuery);
	}
	
	void ParametersQuery()
	{
		Hashtable form = new Hashtable();
		form.Add("version", "1");
		
		StartCoroutine(
			Web.QUERY(
				Web.baseURL + "/api/config", 
				form, 
				(response) => {
					UserInfo.systemConfig = new SystemConfig(response);
					
					transitionOut.StartTransition();
					// LoadNextLevel is invoked by name, so renaming it breaks this call; the
					// one-second delay lets the out transition play.
					Invoke("LoadNextLevel", 1f);
				}, 
				(error) => {
					UIResponse.Show(UIResponse.Response.NoInternet, ParametersQuery);
				}, 
				Web.method.GET));
	}
	
	void LoadNextLevel()
	{
		black.enabled = true;
		ObvanorLoader.LoadLevel("MainMenu");
	}
	
	void APIUserLoad()
	{
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			if(success)
			{
				UserInfo.userName = Social.localUser.userName;
				UserInfo.userID = Social.localUser.id;
			}
			else
			{
				UserInfo.userName = SystemInfo.deviceName;
				UserInfo.userID = SystemInfo.deviceUniqueIdentifier;
			}
		});
	}
}
