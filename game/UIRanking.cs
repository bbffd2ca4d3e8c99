/*
 * A popup that fetches a tournament's user ranking each time it is enabled and fills a scrollable
 * grid with one item per user. The static code, set before opening, selects the tournament. Close
 * destroys the items before hiding, so the next opening starts from an empty grid. Setup must run
 * first so that popUp is set before Close.
 */
using UnityEngine;
using System.Collections;

using SimpleJSON;
public class UIRanking : MonoBehaviour {
	[HideInInspector]
	public UIPopUp popUp;

	public UI2DSprite tournamentIcon;
	public UILabel textTitle;
	public GameObject item;
	public GameObject container;

	public static string code;

	public void Setup(){
		popUp = this.GetComponent<UIPopUp> ();
	}

	void OnEnable(){
		Hashtable parameters = new Hashtable ();
		parameters.Add ("deviceId", UserInfo.newInfo.DeviceID);
		parameters.Add ("tourneyCode", code);


		StartCoroutine (
			Web.QUERY (
				Web.baseURL+"/api/get_users_tourney"
							,parameters,
                            (response) => LoadRanking(response),                    
				            (error) => {UIResponse.Show( UIResponse.Response.NoInternet, ()=> {OnEnable();});},
							 Web.method.GET
            )
        );
 		
	}


	void LoadRanking( string response){
		JSONNode r =JSON.Parse (response);

		
		JSONArray ranking=r ["tourney"] ["users"].AsArray;
		for (int i=0;i<ranking.Count;i++){
		GameObject rankingElement=NGUITools.AddChild(container,item);
		rankingElement.name=i.ToString();
			UIRankingItem tempRankingItem=rankingElement.GetComponent<UIRankingItem> ();
				tempRankingItem.textName.text = ranking [i] ["name"].Value;
				// Scores are divided by 1000 for display; for example, 12340 shows as 12.34 km.
				tempRankingItem.textScore.text = (ranking [i] ["score"].AsFloat / 1000).ToString ("0.00") + " km";
				tempRankingItem.textPosition.text = "#" + ranking [i] ["position"].Value;
		}

		// Reposition lays out the newly added children, and ResetPosition scrolls the view back to
		// its start.
		container.GetComponent<UIGrid> ().Reposition ();
		container.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();

	}
	public void Close(){
		foreach (Transform t in container.transform) {
			Destroy(t.gameObject);
		}
		popUp.Hide ();
	}
}
