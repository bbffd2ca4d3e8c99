using UnityEngine;

public class GameModeManager : MonoBehaviour {

	public GameObject rankingGeneral;
	public GameObject selectScreen;
	private bool isRankingActive;
	
	public void OpenRanking(){
		isRankingActive = true;
		
		NGUITools.SetActive (rankingGeneral, true);
		NGUITools.SetActive (selectScreen, false);
	}
	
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
