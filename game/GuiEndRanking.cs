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

	RankingTournament.RankingUser fisrt;    

	public void Setup()
	{
		GM.finishGame += () =>
		{
			
			float oldPos = transform.localPosition.x;
			transform.localPosition += V3.right * 10;
			LeanTween.moveLocalX(gameObject, oldPos, 1f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true).setDelay(3);

			PlayerProperties p = GM.instance.mainPlayer.properties;
			float totalDistance = (p.endPos.z - p.startPos.z);
			if(fisrt != null)
			{
				if(totalDistance > fisrt.distance)
				{ 
					firstPlaceName.text = UserInfo.userName;
					firstPlaceDistance.text = (totalDistance / 1000f).ToString("N") + " Km";
				}
				else
				{ 
					firstPlaceName.text = fisrt.name;
					firstPlaceDistance.text = (fisrt.distance / 1000f).ToString("N") + " Km";
				}
			}
			else
			{ 
				firstPlaceName.text = UserInfo.userName;
				firstPlaceDistance.text = (totalDistance / 1000f).ToString("N") + " Km";
			}

			countdown = RankingTournament.countdown;

			countdown = countdown.Subtract(DateTime.Now.Subtract(RankingTournament.endCountdownTime));

			InvokeRepeating("Countdown", 0f, 1f);
		};

		LocationText t = LocalizationManager.GetText("tournamentString");
		string tournamentString = t == null ? ("Torneo") : t.text;
		t = LocalizationManager.GetText(Application.loadedLevelName);
		string level = t == null ? (Application.loadedLevelName) : t.text;

		tournamentName.text = tournamentString + " " + level;

		if(RankingTournament.levelRanking != null && RankingTournament.levelRanking.ContainsKey(Application.loadedLevelName))
		{ 
			List<RankingTournament.RankingUser> list = RankingTournament.levelRanking[Application.loadedLevelName];
			if(list != null && list.Count > 0)
			{ 
				fisrt = list[0];
			}

			string pattern = string.IsNullOrEmpty (UserInfo.userID) ? (SystemInfo.deviceName) : (UserInfo.userID);
			RankingTournament.RankingUser user = null;
			foreach(RankingTournament.RankingUser u in list)
			{ 
				if(u.id.Equals(pattern))
				{ 
					user = u;
					break;
				}
			}
			if(user == null)
			{ 
				float distance1 = Mathf.RoundToInt(PlayerPrefs.GetFloat(Application.loadedLevelName + "D", 0f));
				if(fisrt == null || distance1 > fisrt.distance)
				{ 
					user = new RankingTournament.RankingUser();
					user.name = string.IsNullOrEmpty (UserInfo.userName) ? ("You") : (UserInfo.userName);
					user.distance = Mathf.RoundToInt(distance1);
					fisrt = user;
				}
			}
		}
	}

	void Countdown()
	{ 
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
