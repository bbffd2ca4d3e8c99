/*
 * Drives the challenges screen. At start it asks the server for this device's challenges and only
 * logs the reply. A search posts a create request and, on success, shows the levels spinner. Two
 * button handlers swap which of the two buttons and which container is visible, and isAChallenge
 * is a static flag read outside this class.
 */
using UnityEngine;
using System.Collections;

public class Challenges : MonoBehaviour {

	public GameObject[] buttons = new GameObject[2];
	public Transform containerChallenges;
	public Transform containerClaim;
	public static bool isAChallenge=false;
	public GameObject levelsSpin;
	public GameObject starsSpin;

	void Start () {
		// The request is keyed by device id, with type 0, and is sent as a GET; errors are only
		// logged.
		Hashtable request = new Hashtable ();
		request.Add ("deviceId", UserInfo.newInfo.DeviceID);
		request.Add ("type", 0);
		StartCoroutine (Web.QUERY (Web.baseURL + "/api/get_challenges", request,
			                (response) => {				
				Debug.Log (response);
			},
			                (error) => {
				Debug.LogError (error);
			}, Web.method.GET));

	}

	//llamar al servidor, datos: id del jugador
	public void SearchForChallenge (){
		Hashtable request = new Hashtable ();
		request.Add ("deviceId", UserInfo.newInfo.DeviceID);
		// The levels spinner appears only in the success callback, so a failed request leaves the
		// screen unchanged.
		StartCoroutine (Web.QUERY (Web.baseURL + "/api/create_challenge", request,
			(response) => {					
				Debug.Log(response);
			NGUITools.SetActive (levelsSpin, true);
			},
			(error) => {
				Debug.LogError (error);
			}, Web.method.POST));
	}

	public void ShowStarsSpin(){
		NGUITools.SetActive (starsSpin, true);
	}

	//boton de abrir menu de torneos
	public void MenuTournaments(){
		// buttons must hold at least two entries; index 0 and 1 are always shown in opposite
		// states.
		NGUITools.SetActive (buttons [0], false);
		NGUITools.SetActive (buttons [1], true);
		NGUITools.SetActive (containerChallenges.gameObject, false);
		NGUITools.SetActive (containerClaim.gameObject, true);
	}
	//boton de regresar a la pantalla de modos
	public void BackTournaments(){
		// Exact inverse of MenuTournaments, restoring the challenges container and the first
		// button.
		NGUITools.SetActive (buttons [0], true);
		NGUITools.SetActive (buttons [1], false);
		NGUITools.SetActive (containerChallenges.gameObject, true);
		NGUITools.SetActive (containerClaim.gameObject, false);
	}

}
