/*
 * The tournaments list. When shown it asks the server for the user's tourneys and pending rewards
 * and adds one Tournament item per tourney, named by its code: the reward waiting for it with the
 * position that won it (else no reward and the current position), and the arrow for the current
 * position against the last one seen. A claimed item gives its coins and leaves the list.
 * FirstPlaceUser is the first of the loaded level's ranking that RankingTournament keeps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Tournaments : MonoBehaviour
{
	public GameObject item;
	public GameObject container;

	public static RankingTournament.RankingUser FirstPlaceUser
	{
		get
		{
			List<RankingTournament.RankingUser> list;
			if(RankingTournament.levelRanking.TryGetValue(Application.loadedLevelName, out list) && list.Count > 0)
			{
				return list[0];
			}
			return null;
		}
	}

	void OnEnable()
	{
		foreach(Transform t in container.transform)
		{
			Destroy(t.gameObject);
		}

		Hashtable parameters = new Hashtable();
		parameters.Add("deviceId", UserInfo.newInfo.DeviceID);

		StartCoroutine(
			Web.QUERY(
				Web.baseURL + "/api/get_tourneys",
				parameters,
				(response) => LoadTournaments(response),
				(error) => {UIResponse.Show(UIResponse.Response.NoInternet, () => {OnEnable();});},
				Web.method.GET
			)
		);
	}

	void LoadTournaments(string response)
	{
		JSONNode r = JSON.Parse(response);
		JSONArray tourneys = r["tourneys"].AsArray;
		JSONArray notifications = r["notifications"].AsArray;

		for(int i = 0; i < tourneys.Count; i++)
		{
			string code = tourneys[i]["code"].Value;
			GameObject element = NGUITools.AddChild(container, item);
			element.name = code;
			Tournament tournament = element.GetComponent<Tournament>();
			tournament.myParent = this;

			Hashtable info = new Hashtable();
			info.Add("tourneyCode", code);
			info.Add("position", tourneys[i]["position"].AsInt);
			info.Add("money", 0);
			for(int j = 0; j < notifications.Count; j++)
			{
				if(notifications[j]["tourneyCode"].Value == code && notifications[j]["money"].AsInt > 0)
				{
					info["money"] = notifications[j]["money"].AsInt;
					info["position"] = notifications[j]["position"].AsInt;
					tournament.tournamentID = notifications[j]["id"].Value;
					break;
				}
			}

			tournament.LoadInfo(info);
			tournament.LoadPosition(tourneys[i]["position"].AsInt);
		}

		container.GetComponent<UIGrid>().Reposition();
	}

	public void DeleteTournament(GameObject tournament, int coins)
	{
		UserInfo.Coins += coins;
		tournament.transform.parent = null;
		Destroy(tournament);
		container.GetComponent<UIGrid>().Reposition();
	}
}
