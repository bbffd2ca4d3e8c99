/*
 * Shows one tournament entry: its reward, its position, an icon picked from the tournament code,
 * and an arrow comparing the position with the one last stored for this object. Positions are
 * stored in CryptoPlayerPrefs under the GameObject's name, which also serves as the ranking code
 * when opening the ranking. Claiming posts the entry's notification id. On success, the parent
 * Tournaments list removes the entry, receiving its coin amount.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class Tournament : MonoBehaviour {

	public UILabel textReward;
	public UILabel textPosition;

	[HideInInspector]
	public Tournaments myParent;

	public UI2DSprite iconPosition;
	public Sprite positionUp,positionEqual,positionDown;
	public Sprite sprtHaveReward,sprtHaveNoReward;
	public GameObject buttonClaim;

	public GameObject costToPlay;

	public string tournamentID;

	public UI2DSprite iconTV;
	public UI2DSprite iconBGReward;
	public Sprite[] icons;
	int coins;

	public void LoadPosition(int pos, int idTournament=0){
		NGUITools.SetActive (costToPlay, pos <= 0);
		NGUITools.SetActive (iconPosition.gameObject, pos > 0);
		if (pos > 0) {
			// With no stored position, the default int.MaxValue makes any first position show as
			// up. A lower number also counts as up, so stored 5 and new 3 gives positionUp.
			int lastPos=CryptoPlayerPrefs.GetInt(this.gameObject.name+"-LastPosition",int.MaxValue);
			Debug.Log(pos + " " + lastPos);
			if(pos>lastPos){

				iconPosition.sprite2D=positionDown;
			}else if (lastPos==pos){

				iconPosition.sprite2D=positionEqual;
			}else
			{
				iconPosition.sprite2D=positionUp;
			}
			CryptoPlayerPrefs.SetInt(this.gameObject.name+"-LastPosition",pos);
		}else if(CryptoPlayerPrefs.HasKey(this.gameObject.name+"-LastPosition")){
			CryptoPlayerPrefs.DeleteKey(this.gameObject.name+"-LastPosition");
		}
	}
	public void LoadInfo(Hashtable tournamentInfo){
		textReward.text=tournamentInfo["money"].ToString();
		textPosition.text=tournamentInfo["position"].ToString();
		textReward.text=tournamentInfo["money"].ToString();
		coins=System.Convert.ToInt32(tournamentInfo["money"]);
		bool haveCoins=!tournamentInfo["money"].ToString().Equals("0");
		if(tournamentInfo["tourneyCode"].ToString().Equals("TR-001")){
			iconTV.sprite2D=icons[0];
		}else if(tournamentInfo["tourneyCode"].ToString().Equals("TR-002")){
			iconTV.sprite2D=icons[1];
		}else if(tournamentInfo["tourneyCode"].ToString().Equals("TR-003")){
			iconTV.sprite2D=icons[2];
		}else if(tournamentInfo["tourneyCode"].ToString().Equals("TR-004")){
			iconTV.sprite2D=icons[3];
		}
		NGUITools.SetActive (buttonClaim, haveCoins);
		iconBGReward.sprite2D=haveCoins?sprtHaveReward:sprtHaveNoReward;
	}

	public void OpenRanking(){
		UIRanking.code = this.gameObject.name;
		((GameModeManager)FindObjectOfType (typeof(GameModeManager))).OpenRanking ();
	}

	public void ClaimReward(){
		Hashtable parameters = new Hashtable ();
		parameters.Add ("deviceId", UserInfo.newInfo.DeviceID);
		parameters.Add ("notificationId", tournamentID);


		StartCoroutine (
			Web.QUERY (
				Web.baseURL+"/api/reclaim_tourney_notification"
							,parameters,
				( response)=>{
							UserInfo.newInfo.NumberOfNotifications--;
							if(myParent){
								myParent.DeleteTournament(this.gameObject,coins);
							}
				},
				(error) => {
					// On failure, the error popup's callback retries the whole claim.
					UIResponse.Show( UIResponse.Response.NoInternet, ()=> {ClaimReward();});
				},
				Web.method.POST
			)
        );
	}

}
