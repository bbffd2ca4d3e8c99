/*
 * The tournament ranking on the TV. Show asks the server for the tourney raced on the chosen level
 * and its ranking, keeps the ranking in levelRanking (best first; GameGUI and GuiEndRanking take
 * their first place from it), writes the top rows and counts the time left down each second:
 * countdown is the time left at endCountdownTime. The tourney's code becomes the user's Track,
 * the tourney the race's score goes to.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class RankingTournament : MonoBehaviour
{
	public class RankingUser
	{
		public string id;
		public string name;
		public float distance;
	}

	public static Dictionary<string, List<RankingUser>> levelRanking = new Dictionary<string, List<RankingUser>>();
	public static TimeSpan countdown;
	public static DateTime endCountdownTime;

	public GameObject board;
	public TextMesh countdownText;
	public TextMesh[] names;
	public TextMesh[] distances;

	private static RankingTournament ranking;
	private string level;

	void Awake()
	{
		ranking = this;
		board.SetActive(false);
	}

	public static void Show(string level)
	{
		// Without the board or a user there is no device id to ask with, so nothing shows.
		if(ranking == null || UserInfo.newInfo == null)
		{
			return;
		}

		// The requested level is kept so that replies for a level no longer on show are not
		// written to the board.
		ranking.level = level;
		ranking.board.SetActive(true);

		Hashtable parameters = new Hashtable();
		parameters.Add("deviceId", UserInfo.newInfo.DeviceID);

		ranking.StartCoroutine(
			Web.QUERY(
				Web.baseURL + "/api/get_tourneys",
				parameters,
				(response) => ranking.LoadTourney(level, response),
				(error) => Debug.Log(error),
				Web.method.GET
			)
		);
	}

	public static void Hide()
	{
		if(ranking == null)
		{
			return;
		}

		ranking.level = null;
		// Stops the countdown; with level null, any reply still coming only updates the cache.
		ranking.CancelInvoke("Countdown");
		ranking.board.SetActive(false);
	}

	void LoadTourney(string level, string response)
	{
		JSONArray tourneys = JSON.Parse(response)["tourneys"].AsArray;

		// Every tourney on the level gets its own ranking request, so with several, the last reply
		// to arrive fills the board.
		for(int i = 0; i < tourneys.Count; i++)
		{
			if(tourneys[i]["level"].Value == level)
			{
				Hashtable parameters = new Hashtable();
				parameters.Add("deviceId", UserInfo.newInfo.DeviceID);
				parameters.Add("tourneyCode", tourneys[i]["code"].Value);

				StartCoroutine(
					Web.QUERY(
						Web.baseURL + "/api/get_users_tourney",
						parameters,
						(r) => LoadRanking(level, r),
						(error) => Debug.Log(error),
						Web.method.GET
					)
				);
			}
		}
	}

	void LoadRanking(string level, string response)
	{
		JSONNode tourney = JSON.Parse(response)["tourney"];
		JSONArray users = tourney["users"].AsArray;
		List<RankingUser> list = new List<RankingUser>();

		for(int i = 0; i < users.Count; i++)
		{
			RankingUser user = new RankingUser();
			user.id = users[i]["deviceId"].Value;
			user.name = users[i]["name"].Value;
			user.distance = users[i]["score"].AsFloat;
			list.Add(user);
		}
		// Cached before the level check, so a reply still updates levelRanking after Hide or a
		// switch to another level.
		levelRanking[level] = list;

		if(level != this.level)
		{
			return;
		}

		// Set only for the level on show.
		UserInfo.newInfo.Track = tourney["code"].Value;

		// Rows beyond the ranking are blanked; distances needs at least as many entries as names.
		for(int i = 0; i < names.Length; i++)
		{
			names[i].text = i < list.Count ? list[i].name : string.Empty;
			// Scores are divided by 1000 and shown with two decimals in the current culture's
			// format, so 2500 shows as 2.50 Km.
			distances[i].text = i < list.Count ? (list[i].distance / 1000f).ToString("N") + " Km" : string.Empty;
		}

		// The countdown restarts from the server's seconds; cancelling first leaves a single
		// repeating countdown when a new ranking arrives.
		countdown = TimeSpan.FromSeconds(tourney["secondsLeft"].AsInt);
		endCountdownTime = DateTime.Now;
		ShowCountdown();
		CancelInvoke("Countdown");
		InvokeRepeating("Countdown", 1f, 1f);
	}

	void Countdown()
	{
		countdown = countdown.Subtract(TimeSpan.FromSeconds(1));
		endCountdownTime = DateTime.Now;
		ShowCountdown();
	}

	void ShowCountdown()
	{
		// At zero or below, the repeat stops and the board shows 00:00:00.
		if(countdown.Ticks <= 0)
		{
			CancelInvoke("Countdown");
			countdownText.text = "00:00:00";
		}
		else if(countdown.Days > 0)
		{
			// With days left the seconds are dropped: 90061 s shows as 1d:1:01.
			countdownText.text = countdown.Days.ToString() + "d:" + countdown.Hours.ToString() + ":" + countdown.Minutes.ToString("00");
		}
		else
		{
			// Under a day, 3725 s shows as 1:02:05.
			countdownText.text = countdown.Hours.ToString() + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
		}
	}
}
