/*
 * Builds the end-of-game tournament panel: a header from localized tournament and level names, the
 * current leader's name and distance, and a countdown to the tournament's end. Setup must run
 * before the game finishes. It picks the leader from the stored level ranking, or from a locally
 * saved distance if the player is not listed, and subscribes a finish handler. That handler slides
 * the panel in, compares the run's distance with the leader, and starts Countdown once per second,
 * which ticks down the shared countdown field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiEndRanking : MonoBehaviour 
{
	[SerializeField]
	TextMesh tournamentName;

	[SerializeField]
	TextMesh countdownText;

	[SerializeField]
	TextMesh firstPlaceName;

	[SerializeField]
	TextMesh firstPlaceDistance;

	TimeSpan countdown;

	/// <summary>
	/// Leader shown at the end; stays null when there is no ranking entry for the level, the list
	/// is empty, and no saved distance qualifies.
	/// </summary>
	RankingTournament.RankingUser first;    

	public void Setup()
	{
		GM.finishGame += () =>
		{
			
			// The panel is pushed 10 units right and springs back to its old x after a 3 s delay;
			// estimated time keeps the tween independent of timeScale.
			float oldPos = transform.localPosition.x;
			transform.localPosition += V3.right * 10;
			LeanTween.moveLocalX(gameObject, oldPos, 1f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true).setDelay(3);

			PlayerProperties p = GM.instance.mainPlayer.properties;
			// Distance travelled along z in world units, shown as kilometres: 2500 becomes 2.5,
			// printed with "N" as 2.50 in an invariant culture.
			float totalDistance = (p.endPos.z - p.startPos.z);
			if(first != null)
			{
				// The player replaces the leader on screen only by beating the leader's distance;
				// a tie keeps the leader.
				if(totalDistance > first.distance)
				{ 
					firstPlaceName.text = UserInfo.userName;
					firstPlaceDistance.text = (totalDistance / 1000f).ToString("N") + " Km";
				}
				else
				{ 
					firstPlaceName.text = first.name;
					firstPlaceDistance.text = (first.distance / 1000f).ToString("N") + " Km";
				}
			}
			else
			{ 
				firstPlaceName.text = UserInfo.userName;
				firstPlaceDistance.text = (totalDistance / 1000f).ToString("N") + " Km";
			}

			countdown = RankingTournament.countdown;

			// Time elapsed since endCountdownTime is removed so the display starts from now; a
			// stored 2 h with 30 min elapsed gives 1 h 30 min.
			countdown = countdown.Subtract(DateTime.Now.Subtract(RankingTournament.endCountdownTime));

			InvokeRepeating("Countdown", 0f, 1f);
		};

		LocationText localized = LocalizationManager.GetText("tournamentString");
		string tournamentString = localized == null ? ("Torneo") : localized.text;
		localized = LocalizationManager.GetText(Application.loadedLevelName);
		string level = localized == null ? (Application.loadedLevelName) : localized.text;

		tournamentName.text = tournamentString + " " + level;

		if(RankingTournament.levelRanking != null && RankingTournament.levelRanking.ContainsKey(Application.loadedLevelName))
		{ 
			List<RankingTournament.RankingUser> list = RankingTournament.levelRanking[Application.loadedLevelName];
			if(list != null && list.Count > 0)
			{ 
				first = list[0];
			}

			// Without a user id, the device name is the id matched against ranking entries.
			string userId = string.IsNullOrEmpty (UserInfo.userID) ? (SystemInfo.deviceName) : (UserInfo.userID);
			RankingTournament.RankingUser user = null;
			foreach(RankingTournament.RankingUser u in list)
			{ 
				if(u.id.Equals(userId))
				{ 
					user = u;
					break;
				}
			}
			// When the player is not in the list, their saved best for this level (key level name
			// plus "D") becomes the leader only if it beats the list's first entry.
			if(user == null)
			{ 
				float savedDistance = Mathf.RoundToInt(PlayerPrefs.GetFloat(Application.loadedLevelName + "D", 0f));
				if(first == null || savedDistance > first.distance)
				{ 
					user = new RankingTournament.RankingUser();
					user.name = string.IsNullOrEmpty (UserInfo.userName) ? ("You") : (UserInfo.userName);
					user.distance = Mathf.RoundToInt(savedDistance);
					first = user;
				}
			}
		}
	}

	void Countdown()
	{ 
		// Each call removes one second; at one day or more it shows days, hours and minutes,
		// otherwise h:mm:ss. Once negative, the repeat is cancelled and 00:00:00 is shown.
		countdown = countdown.Subtract(TimeSpan.FromSeconds(1));

		if(countdown.Days > 0)
		{ 
			countdownText.text = countdown.Days.ToString() + "d:" + countdown.Hours.ToString() + ":" + countdown.Minutes.ToString("00");
		}
		else
		{	
			countdownText.text = countdown.Hours.ToString() + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
		}

		if(countdown.Ticks < 0)
		{ 
			if(IsInvoking("Countdown")) CancelInvoke("Countdown");
			countdownText.text = "00:00:00";
		}
	}
}
