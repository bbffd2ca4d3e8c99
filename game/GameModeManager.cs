/*
 * Switches between the mode selection screen and the general ranking, and sets up both UI panels
 * at start.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {

	public GameObject rankingGeneral;
	public GameObject selectScreen;
	public UIRanking ranking;
	public UIResponse response;
	private bool isRankingActive;
	
	void Start(){
		ranking.Setup ();
		response.Setup ();
	}
	
	public void OpenRanking(){
		isRankingActive = true;
		
		NGUITools.SetActive (rankingGeneral, true);
		ranking.popUp.Show ();
		NGUITools.SetActive (selectScreen, false);
	}
	
	/// <summary>
	/// Close first backs out of the ranking if it is open; only when it is not does it load the
	/// Obvanor scene.
	/// </summary>
	public void Close(){
		if (isRankingActive) {
			isRankingActive = false;
			
			NGUITools.SetActive(rankingGeneral, false);
			NGUITools.SetActive (selectScreen, true);
		} else {
			ObvanorLoader.LoadLevel("Obvanor");
		}
	}
}
