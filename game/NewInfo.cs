/*
 * Holds a user profile parsed from a JSON string whose fields sit under a "user" object. The
 * constructor copies each field into a private member, and properties expose them for reading and
 * writing. Building one also sets Chronometer.secondsLeft, so each new instance restarts that
 * countdown.
 */
using UnityEngine;
using SimpleJSON;

public class NewInfo{
	string deviceID;
	string userName;
	int level;
	int primaryCoins;
	int secondaryCoins;
	int tournamentsWon;
	int challengesWon;
	int timeRechargeMoney;
	int numberOfNotifications;
	bool unlockedGame;
	/// <summary>
	/// The constructor never sets this field; it starts empty.
	/// </summary>
	public string Track=string.Empty;

	public NewInfo(string info){
		JSONNode root = JSON.Parse(info);
		JSONNode user = root["user"];
		
		deviceID = user["deviceId"].Value.ToString();
		userName = user["name"].Value.ToString();
		level = user["level"].AsInt;
		primaryCoins = user["primaryMoney"].AsInt;
		secondaryCoins = user["secondaryMoney"].AsInt;
		tournamentsWon = user["tourneysWon"].AsInt;
		challengesWon = user["challengesWon"].AsInt;
		timeRechargeMoney = user["timeRechargeMoney"].AsInt;
		numberOfNotifications = user["tourneyNotifications"].AsInt;
		// The JSON key infiniteMoney is stored as unlockedGame.
		unlockedGame = user["infiniteMoney"].AsBool;
		// Goes through the TimeRechargeMoney property, so it uses the value parsed just above.
		Chronometer.secondsLeft=TimeRechargeMoney;
	}

	public string DeviceID{
		get{
			return deviceID;
		}
		set{
			deviceID = value;
		}
	}
	
	public string UserName{
		get{
			return userName;
		}
		set{
			userName = value;
		}
	}
	
	public int Level{
		get{
			return level;
		}
		set{
			level = value;
		}
	}
	
	public int PrimaryCoins{
		get{
			return primaryCoins;
		}
		set{
			primaryCoins = value;
		}
	}
	
	public int SecondaryCoins{
		get{
			return secondaryCoins;
		}
		set{
			secondaryCoins = value;
		}
	}
	
	public int TournamentsWon{
		get{
			return tournamentsWon;
		}
		set{
			tournamentsWon = value;
		}
	}
	
	public int ChallengesWon{
		get{
			return challengesWon;
		}
		set{
			challengesWon = value;
		}
	}
	
	public int TimeRechargeMoney{
		get{
			return timeRechargeMoney;
		}
		set{
			timeRechargeMoney = value;
		}
	}
	
	public int NumberOfNotifications{
		get{
			return numberOfNotifications;
		}
		set{
			numberOfNotifications = value;
		}
	}

	public bool UnlockedGame{
		get{
			return unlockedGame;
		}
		set{ 
			unlockedGame = value;
		}
	}
	
}
