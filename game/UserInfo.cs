/*
 * Holds the player's state in static members. Coins are read from and written to CryptoPlayerPrefs
 * on every access, defaulting to 200 and capped at Max_Money. Health starts as a random 0–100 each
 * time the type initializes. DoubleCoin subscribes to the billing manager's events and then starts
 * the purchase. The success and failure handlers unsubscribe before raising DoubleSuccess or
 * DoubleFail.
 */
using UnityEngine;
using System;

public class UserInfo
{
#region GENERICFIELDS
	public const string url = "http://obvanor-api.example/obvanor/web/api/";
	public static string userName = SystemInfo.deviceName;
	public static string userID = SystemInfo.deviceUniqueIdentifier;
	public static Texture userAvatar = null;
	public static Color currentColor = Color.white;
	public static int Coins {
		get {
			return CryptoPlayerPrefs.GetInt ("ObvanorMoney", 200);
		}
		set {
			// Only the upper bound is clamped: setting 1,000,050 stores 999999.
			CryptoPlayerPrefs.SetInt ("ObvanorMoney", value < Max_Money ? value : Max_Money);
		}
	}
#endregion

#region Powerup's

	/// <summary>
	/// Idicates the number of starPower's
	/// </summary>
	public static int StarsQuantity = 5;

	/// <summary>
	/// Indicates the number of turboPower's
	/// </summary>
	public static int TurboQuantity = 5;

	/// <summary>
	/// The Obvanor Health
	/// </summary>
	public static int Health = UnityEngine.Random.Range (0, 101);

	/// <summary>
	/// If true the obvanor is resting
	/// </summary>
	public static bool resting = false;

	/// <summary>
	/// If true the player can recive double coins after the levels
	/// </summary>
	public static bool doubleCoin = CryptoPlayerPrefs.GetInt ("DoubleCoin", 0) > 0;

	public static int TurboValue = 100;
	public static int StarValue = 100;
	#endregion

	public static NewInfo newInfo = null;
	public static SystemConfig systemConfig = null;

	/// <summary>
	/// The itens do app
	/// </summary>
	[System.Serializable]
	public class Item
	{
		public string id;
		public int price;

		/// <summary>
		/// Stored under the item's own id. Only a stored 1 reads as unlocked, and a missing key
		/// reads as locked.
		/// </summary>
		public bool unlocked {
			get {
				return CryptoPlayerPrefs.GetInt (id, 0) == 1;
			}
			set {
				CryptoPlayerPrefs.SetInt (id, value == true ? 1 : 0);
			}
		}
	}
	public const int Max_Money = 999999;

	#region DOUBLE COIN
	public delegate void DG (string success);

	public delegate void DF (string error);
	public static event DG DoubleSuccess;
	public static event DF DoubleFail;
	/// <summary>
	/// Deducts price only when the balance covers it, and returns whether it did.
	/// </summary>
	public static bool Transaction (int price)
	{
		if (UserInfo.Coins >= price) {
			UserInfo.Coins -= price;
			return true;
		}
		return false;
	}
	public static void DoubleCoin (string idMoney = null)
	{
		// When double coins are already owned, DoubleFail is raised and no purchase starts.
		if (doubleCoin) {
			DoubleFail ("User already have this propiety");
			return;
		}
		// Handlers must be attached before the purchase begins so its result is caught.
		PutEvents ();
		PopupPurchase.PurchaseProduct (idMoney);
	}
	static void Fail (BlackBerryIAP.ErrorEventArgs error)
	{
		QuitEvents ();
		DoubleFail (error.ErrorText);
	}
	static void Fail (string error)
	{
		QuitEvents ();
		DoubleFail (error);
	}

	static void purchaseSucceededEvent (GooglePurchase transaction)
	{
		QuitEvents ();
		// Saves the flag so doubleCoin is true again on the next launch.
		CryptoPlayerPrefs.SetInt ("DoubleCoin", 1);
		UserInfo.doubleCoin = true;
		DoubleSuccess ("Purchase Success");
	}

	static void PutEvents ()
	{
		GoogleIABManager.purchaseFailedEvent += Fail;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
	}
	static void QuitEvents ()
	{
		GoogleIABManager.purchaseFailedEvent -= Fail;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
	}
	#endregion
}
