/*
 * Shows the obvanor's health as a bar and a percentage, and runs a timed repair that brings it
 * back to 100. Pressing repair makes EvaluateState pick a coin price and a duration from the
 * current health band. The start and end times go into static fields and UserInfo.resting is set.
 * Update then counts down every frame and calls FullRepair when the time is up, and paying the
 * price through the accelerate button ends the rest at once. RIP switches between the repair
 * button and the timer panel, and OnEnable reapplies it from UserInfo.resting.
 */
using UnityEngine;
using System;

public class ObvanorHealth : MonoBehaviour
{
		public BasicButton btnRepair;
		public BasicButton btnAccelerate;
		public Transform barState;
		public GameObject menuTimer;
		public GameObject btnGame;
		public TextMesh txtRepairPrice;
		public TextMesh txtTimer;
		public TextMesh txtHealth;

		/// <summary>
		/// Preço da reparação dos cocos
		/// </summary>
		private readonly int[] priceCocosLvl1 = new int[] {
		1,
		2,
		4,
		7,
		10,
		15,
		19,
		25,
		30,
		35
	};
		/// <summary>
		/// Tempo da reparação dos cocos em minutos
		/// </summary>
		private readonly int[] timeLvl1 = new int[] {
		1,
		5,
		20,
		40,
		80,
		150,
		240,
		300,
		480,
		720
		};

		Vector3 barScale;
		/// <summary>
		/// Static, so the rest timing and price survive this component being disabled or recreated
		/// while UserInfo.resting stays true.
		/// </summary>
		static DateTime startTime;
		static DateTime endTime;
		DateTime counter;
		TimeSpan difference;
		int obvanorState;
		int TimeInMinutes;
		int timer;
		static int PriceReparation;

		static float initialTime;

		string hours;
		string minutes;
		string seconds;

		void Start ()
		{
				btnRepair.onClick += RestObvanor;
				btnAccelerate.onClick += AccelerateRest;
		}
		void OnEnable ()
		{
				// Bar height follows health directly: 45% gives a local y scale of 0.45.
				barScale = barState.localScale;
				barScale.y = UserInfo.Health / 100f;
				barState.localScale = barScale;
				txtHealth.text = UserInfo.Health + "%";
				// Restores the resting or idle layout when the panel reopens mid-rest.
				RIP (UserInfo.resting);
		}
		void OnDestroy ()
		{
				btnRepair.onClick -= RestObvanor;
				btnAccelerate.onClick -= AccelerateRest;
		}
		void AccelerateRest ()
		{
				// With too few coins the press does nothing. Otherwise it charges the price set by
				// the last EvaluateState call and finishes the repair immediately.
				if (UserInfo.Coins < PriceReparation) {
						return;
				}
				UserInfo.Coins -= PriceReparation;
				EditionManager.instance.userMoney.text = UserInfo.Coins.ToString ();
				DeleteScheduleNotification ();
				FullRepair ();
		}
		void RIP (bool resting)
		{

				menuTimer.SetActive (resting);
				btnGame.collider.enabled = !resting;
				btnRepair.gameObject.SetActive (!resting);
				btnAccelerate.gameObject.SetActive (resting);
				btnGame.collider.enabled = !resting;
		}
		void RestObvanor ()
		{
				if (UserInfo.Health == 100) {
						return;
				}
				RIP (true);
				// EvaluateState must run before the price text and endTime are set, since both
				// read the values it stores.
				EvaluateState ();
				txtRepairPrice.text = PriceReparation.ToString ();
				startTime = DateTime.Now;
				// Play time is recorded next to the wall clock so Update can add elapsed play
				// seconds to startTime.
				initialTime = Time.time;
				endTime = startTime.AddMinutes (TimeInMinutes);
				UserInfo.resting = true;
		}
		void DeleteScheduleNotification ()
		{
				EtceteraAndroid.cancelNotification (CryptoPlayerPrefs.GetInt ("NotificObvanorRest"));
				CryptoPlayerPrefs.DeleteKey ("NotificObvanorRest");
		}

		void Update ()
		{
				// Verifica se o obvanor esta repousando
				if (UserInfo.resting) {
						// Whole seconds played since the repair began are added to startTime. A
						// 20-minute rest after 65 seconds leaves 18:55, shown as 00:18:55.
						timer = (int)(Time.time - initialTime);
						counter = startTime.AddSeconds (timer);
						difference = endTime.Subtract (counter);
						hours = (int)difference.TotalHours < 10 ? "0" + (int)difference.TotalHours : ((int)difference.TotalHours).ToString ();
						minutes = difference.Minutes < 10 ? "0" + difference.Minutes : difference.Minutes.ToString ();
						seconds = difference.Seconds < 10 ? "0" + difference.Seconds : difference.Seconds.ToString ();
						txtTimer.text = hours + ":" + minutes + ":" + seconds;
						
						// Once the counted time reaches endTime, the repair completes and resting
						// is cleared, which stops this block.
						if (DateTime.Compare (counter, endTime) >= 0) {
								FullRepair ();
						}
				}
		}

		void FullRepair ()
		{
				UserInfo.resting = false;
				UserInfo.Health = 100;
				iTween.ScaleTo (barState.gameObject, iTween.Hash ("y", 1, "islocal", true, "speed", 5));
				txtHealth.text = UserInfo.Health + "%";
				RIP (false);
		}

		public void EvaluateState ()
		{
				// Pega a saúde atual do obvanor
				obvanorState = UserInfo.Health;

				// Index da array de preços e tempos conforme a saúde do obvanor
				int indexPreco = 0;

				// Health 73 falls in the 70–79 band, giving index 2, a price of 4 coins and 20
				// minutes. Values outside 0–99 match no band and keep index 0.
				if (obvanorState < 100 && obvanorState >= 90) {
						//Reparação 0
						indexPreco = 0;
				}
				else if (obvanorState <= 89 && obvanorState >= 80) {
						//Reparação 1
						indexPreco = 1;
				}
				else if (obvanorState <= 79 && obvanorState >= 70) {
						//Reparação 2
						indexPreco = 2;
				}
				else if (obvanorState <= 69 && obvanorState >= 60) {
						//Reparação 3
						indexPreco = 3;
				}
				else if (obvanorState <= 59 && obvanorState >= 50) {
						//Reparação 4
						indexPreco = 4;
				}
				else if (obvanorState <= 49 && obvanorState >= 40) {
						//Reparação 5
						indexPreco = 5;
				}
				else if (obvanorState <= 39 && obvanorState >= 30) {
						//Reparação 6
						indexPreco = 6;
				}
				else if (obvanorState <= 29 && obvanorState >= 20) {
						//Reparação 7
						indexPreco = 7;
				}
				else if (obvanorState <= 19 && obvanorState >= 10) {
						//Reparação 8
						indexPreco = 8;
				}
				else if (obvanorState <= 9 && obvanorState >= 0) {
						//Reparação 9
						indexPreco = 9;
				}
				PriceReparation = priceCocosLvl1 [indexPreco];
				TimeInMinutes = timeLvl1 [indexPreco];
		}
}
