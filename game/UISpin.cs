/*
 * Spinner popup: ending the spin shows the popup for 2 s then hides it, and Close marks a
 * challenge and loads the level.
 */
using UnityEngine;

public class UISpin : MonoBehaviour {
	public static string challengeID;
	public UIPopUp pop;

	public void Close(){
		NGUITools.SetActive (gameObject, false);
		Challenges.isAChallenge = true;
		Application.LoadLevel ("Level_RegularS_2");
	}
	public void EndSpin(){
		pop.Show (2f);
		Invoke ("Hide", 2f);
	}
	void Hide(){
		NGUITools.SetActive (gameObject, false);
	}
}
