/*
 * Drives a television-shaped menu where the player flips through levels, buys power-ups and then
 * starts the chosen level. Setup must run first: it stores the instance in the static TV field
 * that Show, Update and UnlockLevels rely on. It also caches original button layouts and wires
 * every button handler. The Channel value moves from Level to Powers to Loading as Go is pressed,
 * and Return steps back or hides the TV. Each switch runs ShowTVMenu, which plays the camera
 * animation and fades GrayFox in and out while the visible submenu is swapped at the midpoint.
 */
using System.Collections;
using UnityEngine;

public class TelevisionManager : MonoBehaviour
{
		/// <summary>
		/// Which submenu the TV shows. Button handlers check it before acting, and ShowTVMenu
		/// activates the matching menu.
		/// </summary>
		public enum Channel
		{
				Level,
				Powers,
				Loading
		}

		/// <summary>
		/// Scene names loaded by ShowTVMenu, also used as CryptoPlayerPrefs keys where 1 marks a
		/// level unlocked. The order must match LevelSprites and the pack cases in the Go handler
		/// and UnlockLevels(string).
		/// </summary>
		public static string[] Levels = new string[] {
				"Level_gumball_2",
				"Level_ben10",
				"Ice_kingdom",
				"Level_RegularS_2"
		};

		/// <summary>
		/// While true, every button handler and Update return at once.
		/// </summary>
		public static bool Lockdown = false;
		/// <summary>
		/// Selected level, kept static so it persists between Show calls. Arrow handlers may push
		/// it out of range, and ChangeLevel wraps it.
		/// </summary>
		public static int index = 0;
		/// <summary>
		/// Assigned only in Setup, so the static Show needs Setup to have run, and UnlockLevels
		/// does nothing before then.
		/// </summary>
		static TelevisionManager TV;

		Channel TVChannel;
		public Sprite[] LevelSprites;
		public SpriteRenderer LevelImage;
		AsyncOperation LoadLevel;

		public BasicButton btnLeft;
		public BasicButton btnRight;
		public BasicButton btnBuyStar;
		public BasicButton btnBuyTurbo;
		public BasicButton btnGoToGame;
		public BasicButton btnReturn;

		public GameObject GrayFox;
		public GameObject MenuLevel;
		public GameObject MenuPowerUps;
		public GameObject MenuLoading;
		GameObject Television;
		GameObject Black;

		public Texture LockTexture;
		public Texture UnlockTexture;
		[SerializeField]
		Renderer lockIcon;
		public TextMesh quantStars;
		public TextMesh quantTurbo;
		public Animation ViewCamera;
		/// <summary>
		/// Original scales and positions captured in Setup, used to undo press offsets in Update
		/// and as targets for the grow tweens.
		/// </summary>
		Vector3 oLeftScale;
		Vector3 oRightScale;
		Vector3 oTurboScale;
		Vector3 oStarScale;

		Vector3 oTvPosition;
		Vector3 oReturnPosition;
		Vector3 oLeftPosition;
		Vector3 oRightPosition;
		Vector3 oTurboPosition;
		Vector3 oStarPosition;
		Vector3 oGoPosition;

		/// <summary>
		/// Half the camera clip length: GrayFox fades in over one half and out over the other. A
		/// 2-second clip gives 1 second each way.
		/// </summary>
		float time;

		public void Setup ()
		{
				TV = this;
				time = (TV.ViewCamera.animation.clip.length) * 0.5f;
				TV.Television = TV.transform.FindChild ("Television").gameObject;
				TV.Black = TV.transform.Find ("BG").gameObject;
				TV.oRightScale = TV.btnRight.transform.parent.localScale;
				TV.oLeftScale = TV.btnLeft.transform.parent.localScale;
				TV.oStarScale = TV.btnBuyStar.transform.localScale;
				TV.oTurboScale = TV.btnBuyTurbo.transform.parent.localScale;

				TV.oTvPosition = TV.Television.transform.position;
				// Configure runs before the return button's position is cached, so the stored
				// value is the one after that call.
				btnReturn.transform.parent.GetComponent<ReconfigureX> ().Configure ();
				TV.oReturnPosition = TV.btnReturn.transform.position;

				TV.oLeftPosition = TV.btnLeft.transform.localPosition;
				TV.oRightPosition = TV.btnRight.transform.localPosition;
				TV.oTurboPosition = TV.btnBuyTurbo.transform.localPosition;
				TV.oStarPosition = TV.btnBuyStar.transform.localPosition;
				TV.oGoPosition = TV.btnGoToGame.transform.localPosition;

				// Buy buttons start shrunk to zero because the TV opens on the level channel,
				// where only the arrows show.
				TV.btnBuyStar.transform.localScale = Vector3.zero;
				TV.btnBuyTurbo.transform.parent.localScale = Vector3.zero;

				// Desbloqueando a primeira fase
				CryptoPlayerPrefs.SetInt (Levels [0], 1);

				// Pegando a quantidade de power ups
				UserInfo.StarsQuantity = CryptoPlayerPrefs.GetInt ("PowerStar", 0);
				UserInfo.TurboQuantity = CryptoPlayerPrefs.GetInt ("PowerTurbo", 0);
				TV.quantStars.text = UserInfo.StarsQuantity.ToString ();
				TV.quantTurbo.text = UserInfo.TurboQuantity.ToString ();

				// Aciona a eventos dos butões da televisão
				TV.btnLeft.onClick += () => {
						if (Lockdown) {
								return;
						}
						PlaySound.Play ("PurchaseButton");
						TV.btnLeft.transform.localPosition = oLeftPosition;
						// The click counts only on the level channel and while
						// Mouse.GetTouch.distPosMag is under 30. The index may drop to -1 here,
						// and ChangeLevel wraps it.
						if (TVChannel == Channel.Level && Mouse.GetTouch.distPosMag < 30) {
								index--;
								TV.StartCoroutine (ChangeLevel ());
						}
				};
				TV.btnRight.onClick += () => {
						if (Lockdown) {
								return;
						}
						PlaySound.Play ("PurchaseButton");
						TV.btnRight.transform.localPosition = oRightPosition;
						if (TVChannel == Channel.Level && Mouse.GetTouch.distPosMag < 30) {
								index++;
								TV.StartCoroutine (ChangeLevel ());
						}
				};
				TV.btnBuyStar.onClick += () => {
						if (Lockdown) {
								return;
						}
						TV.btnBuyStar.transform.localPosition = oStarPosition;
						// A star needs at least StarValue coins, and with fewer the press has no
						// effect. The turbo button below opens BuyCoinsPopUp instead.
						if (TVChannel == Channel.Powers && Mouse.GetTouch.distPosMag < 30 && UserInfo.Coins >= UserInfo.StarValue) {
								UserInfo.Coins -= UserInfo.StarValue;
								UserInfo.StarsQuantity++;
								CryptoPlayerPrefs.SetInt ("PowerStar", UserInfo.StarsQuantity);
								TV.quantStars.text = UserInfo.StarsQuantity.ToString ();
								EditionManager.ShowMoney (UserInfo.Coins);
						}
				};
				TV.btnBuyTurbo.onClick += () => {
						if (Lockdown) {
								return;
						}
						TV.btnBuyTurbo.transform.localPosition = oTurboPosition;
						PlaySound.Play ("PowerUpButton");
						if (TVChannel == Channel.Powers && Mouse.GetTouch.distPosMag < 30) {
								if (UserInfo.Coins >= UserInfo.TurboValue) {
										UserInfo.Coins -= UserInfo.TurboValue;
										UserInfo.TurboQuantity++;
										GA.API.Design.NewEvent ("PowerUp:Turbo", UserInfo.TurboQuantity);
										CryptoPlayerPrefs.SetInt ("PowerTurbo", UserInfo.TurboQuantity);
										TV.quantTurbo.text = UserInfo.TurboQuantity.ToString ();
										EditionManager.ShowMoney (UserInfo.Coins);
										// Punches the turbo counter's parent to draw attention to
										// the new quantity.
										iTween.PunchPosition (TV.quantTurbo.transform.parent.gameObject, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", .25f, "islocal", true));
										iTween.PunchScale (TV.quantTurbo.transform.parent.gameObject, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", .25f, "islocal", true));
								} else {
										BuyCoinsPopUp.Show ();
								}		
						}
				};
				TV.btnReturn.onClick += () => {
						if (Lockdown) {
								return;
						}
						// From the level channel Return closes the TV. From powers it goes back to
						// levels, shrinking the buy buttons before regrowing the arrows.
						if (TVChannel == Channel.Level) {
								TV.Hide ();
								RankingTournament.Hide ();
						} else if (TVChannel == Channel.Powers) {
								TVChannel = Channel.Level;
								TV.StartCoroutine (ShowTVMenu ());
								iTween.ScaleTo (TV.btnBuyStar.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.ScaleTo (TV.btnBuyTurbo.transform.parent.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								// The 0.5 s delay lets the arrows grow only after the buy buttons
								// finish shrinking.
								iTween.ScaleTo (TV.btnLeft.transform.parent.gameObject, iTween.Hash ("scale", oLeftScale, "time", 0.5f, "delay", 0.5f));
								iTween.ScaleTo (TV.btnRight.transform.parent.gameObject, iTween.Hash ("scale", oRightScale, "time", 0.5f, "delay", 0.5f));
						}
				};
				TV.btnGoToGame.onClick += () => {
						if (Lockdown) {
								return;
						}
						TV.btnGoToGame.transform.localPosition = oGoPosition;
						if (TVChannel == Channel.Level && Mouse.GetTouch.distPosMag < 30) {
								// A locked level opens the purchase popup for its pack and stays
								// on the level channel.
								if (CryptoPlayerPrefs.GetInt (Levels [index], 0) == 0) {
										switch (index) {
										case 0:
												AllGameManager.Show (PopupPurchase.Gumball);
												break;
										case 1:
												AllGameManager.Show (PopupPurchase.Ben10);
												break;
										case 2:
												AllGameManager.Show (PopupPurchase.AdvTime);
												break;
										case 3:
												AllGameManager.Show (PopupPurchase.RegShow);
												break;
										}
										return;
								}
								// An unlocked level moves to the power-up channel, swapping arrows
								// for buy buttons with the same shrink-then-grow timing as Return.
								TVChannel = Channel.Powers;
								TV.StartCoroutine (ShowTVMenu ());
								iTween.ScaleTo (TV.btnLeft.transform.parent.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.ScaleTo (TV.btnRight.transform.parent.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.ScaleTo (TV.btnBuyStar.gameObject, iTween.Hash ("scale", oStarScale, "time", 0.5f, "delay", 0.5f));
								iTween.ScaleTo (TV.btnBuyTurbo.transform.parent.gameObject, iTween.Hash ("scale", oTurboScale, "time", 0.5f, "delay", 0.5f));
						} else if (TVChannel == Channel.Powers && Mouse.GetTouch.distPosMag < 30) {
								// From powers, Go starts loading: it hides the buttons, slides the
								// store aside and blocks it so nothing else can be opened during
								// the load.
								iTween.MoveTo (TV.btnReturn.gameObject, iTween.Hash ("y", TV.btnReturn.transform.position.y + 2f, "time", .25f));
								iTween.ScaleTo (TV.btnBuyStar.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.ScaleTo (TV.btnBuyTurbo.transform.parent.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.ScaleTo (TV.btnGoToGame.transform.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.5f));
								iTween.MoveTo (EditionManager.instance.goStore.transform.parent.gameObject, iTween.Hash ("x", 7f, "islocal", true, "time", 0.5f));
								EditionManager.instance.goStore.block = true;
								TVChannel = Channel.Loading;
								TV.StartCoroutine (ShowTVMenu ());
						}
				};
				// Desativa o TV stuff
				TV.gameObject.SetActive (false);
				// Starts hidden; Show reactivates both.
				ViewCamera.gameObject.SetActive (false);

				lockIcon.enabled = false;
		}

		/// <summary>
		/// Opens the TV on the level channel with the stored index. It uses the static TV, so it
		/// needs Setup to have run first.
		/// </summary>
		public static void Show ()
		{
				// Inicializa as coisas
				TV.ViewCamera.gameObject.SetActive (true);
				TV.Black.renderer.material.color = new Color (0, 0, 0, 0);
				// The TV starts 4 units below and the return button 2 above their cached spots,
				// and both tween back in over 0.5 s while the backdrop fades to 0.7 alpha.
				TV.Television.transform.position = TV.oTvPosition + Vector3.down * 4f;
				TV.btnReturn.transform.position = TV.oReturnPosition + Vector3.up * 2f;
				EditionManager.instance.obvanor.SetActive (false);
				TV.gameObject.SetActive (true);
				TV.TVChannel = Channel.Level;
				TV.StartCoroutine (TV.ShowTVMenu ());
				TV.Television.transform.localEulerAngles = Vector3.forward * 355f;
				TV.LevelImage.sprite = TV.LevelSprites [index];
				iTween.ColorTo (TV.Black, iTween.Hash ("a", 0.7f, "time", 0.5f));
				iTween.MoveTo (TV.btnReturn.gameObject, iTween.Hash ("y", TV.oReturnPosition.y, "time", 0.5f));
				iTween.MoveTo (TV.Television.gameObject, iTween.Hash ("y", TV.oTvPosition.y, "time", 0.5f));
				// Rocks the TV between 355° and 365° on z, a ±5° swing every 3 seconds,
				// ping-ponging until stopped.
				iTween.RotateTo (TV.Television.gameObject, iTween.Hash ("z", TV.Television.transform.localEulerAngles.z + 10f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear, "islocal", true, "time", 3f));
		}

		void Update ()
		{
				if (TV == null) {
						return;
				}
				if (Lockdown) {
						return;
				}

				// Verifica se as butões dos botões
				if (Input.GetMouseButton (0)) {
						if (Impact (TV.btnGoToGame.collider)) {
								TV.btnGoToGame.transform.localPosition = oGoPosition + TV.btnGoToGame.transform.forward * 0.01f;
						} else {
								TV.btnGoToGame.transform.localPosition = oGoPosition;
						}

						if (Impact (TV.btnLeft.collider)) {
								TV.btnLeft.transform.localPosition = oLeftPosition + TV.btnLeft.transform.forward * 0.075f;
						} else {
								TV.btnLeft.transform.localPosition = oLeftPosition;
						}
						if (Impact (TV.btnRight.collider)) {
								TV.btnRight.transform.localPosition = oRightPosition + TV.btnRight.transform.forward * 0.075f;
						} else {
								TV.btnRight.transform.localPosition = oRightPosition;
						}
						if (Impact (TV.btnBuyStar.collider)) {
								TV.btnBuyStar.transform.localPosition = oStarPosition + TV.btnBuyStar.transform.up * 0.075f;
						} else {
								TV.btnBuyStar.transform.localPosition = oStarPosition;
						}
						if (Impact (TV.btnBuyTurbo.collider)) {
								TV.btnBuyTurbo.transform.localPosition = oTurboPosition + TV.btnBuyTurbo.transform.forward * 0.075f;
						} else {
								TV.btnBuyTurbo.transform.localPosition = oTurboPosition;
						}
				}
		}

		/// <summary>
		/// True when Mouse.hasCollidedFirst reports the given collider.
		/// </summary>
		bool Impact (Collider col)
		{
				// Verificando se a o mouse esta passando em cima algo que possui um button
				if (Mouse.hasCollidedFirst (col)) {
						return true;
				}
				return false;
		}

		/// <summary>
		/// Fades and moves everything out over 0.25 s and shows the obvanor again. Die runs after
		/// 0.5 s so the tweens finish before the objects are disabled.
		/// </summary>
		void Hide ()
		{
				iTween.ColorTo (TV.Black, iTween.Hash ("a", 0, "time", 0.25f));
				iTween.MoveTo (TV.btnReturn.gameObject, iTween.Hash ("y", TV.btnReturn.transform.position.y + 2f, "time", 0.25f));
				iTween.MoveTo (TV.Television, iTween.Hash ("y", TV.Television.transform.position.y - 10f, "time", 0.25f, "easetype", iTween.EaseType.easeInQuad));
				EditionManager.instance.obvanor.SetActive (true);
				TV.Invoke ("Die", 0.5f);
		}
		void Die ()
		{
				EditionManager.instance.ReturnToMain ();
				TV.ViewCamera.gameObject.SetActive (false);
				TV.gameObject.SetActive (false);
		}
	
		/// <summary>
		/// Go and Return colliders are disabled for the whole transition so a second switch cannot
		/// start mid-animation.
		/// </summary>
		IEnumerator ShowTVMenu ()
		{

				if (TV.ViewCamera.isPlaying) {
						TV.ViewCamera.Stop ();
				}
				TV.ViewCamera.Play ();
				iTween.ColorTo (TV.GrayFox, iTween.Hash ("a", 1, "time", TV.time));
				TV.btnGoToGame.collider.enabled = false;
				TV.btnReturn.collider.enabled = false;
				TV.audio.Play ();
				// Submenus are swapped at the midpoint, while GrayFox is fully opaque and hides
				// the change.
				yield return new WaitForSeconds (TV.time);
				TV.audio.Stop ();
				switch (TVChannel) {
				case Channel.Level:
						if (!TV.MenuLevel.activeSelf) {
								TV.MenuLevel.SetActive (true);
						}
						if (TV.MenuPowerUps.activeSelf) {
								TV.MenuPowerUps.SetActive (false);
						}
						if (TV.MenuLoading.activeSelf) {
								TV.MenuLoading.SetActive (false);
						}
						iTween.ColorTo (TV.GrayFox, iTween.Hash ("a", 0, "time", TV.time));
						break;
				case Channel.Powers:
						if (TV.MenuLevel.activeSelf) {
								TV.MenuLevel.SetActive (false);
						}
						if (!TV.MenuPowerUps.activeSelf) {
								TV.MenuPowerUps.SetActive (true);
						}
						if (TV.MenuLoading.activeSelf) {
								TV.MenuLoading.SetActive (false);
						}
						iTween.ColorTo (TV.GrayFox, iTween.Hash ("a", 0, "time", TV.time));
						break;
				case Channel.Loading:
						if (TV.MenuLevel.activeSelf) {
								TV.MenuLevel.SetActive (false);
						}
						if (TV.MenuPowerUps.activeSelf) {
								TV.MenuPowerUps.SetActive (false);
						}
						if (!TV.MenuLoading.activeSelf) {
								TV.MenuLoading.SetActive (true);
						}
						iTween.ColorTo (TV.GrayFox, iTween.Hash ("a", 0, "time", TV.time));
						GA.API.Design.NewEvent ("Home:SelectLevel:" + Levels [index]);
						// The loading channel waits a further half-clip for GrayFox to clear
						// before unloading unused assets, sending events and loading the scene
						// asynchronously.
						yield return new WaitForSeconds (TV.time);
						yield return Resources.UnloadUnusedAssets ();
						SendGA ();
						TV.LoadLevel = Application.LoadLevelAsync (Levels [index]);
						yield return LoadLevel;
						break;
				}
				// On the loading channel these lines run only after the load operation has
				// completed.
				TV.btnGoToGame.collider.enabled = true;
				TV.btnReturn.collider.enabled = true;
		}

		/// <summary>
		/// Posts one design event through GA.API.Design.NewEvent for each current customization
		/// value before a level loads.
		/// </summary>
		void SendGA ()
		{
				GA.API.Design.NewEvent ("Home:Customization:Head:" + GD.Head);
				GA.API.Design.NewEvent ("Home:Customization:Body:" + GD.BodyName);
				GA.API.Design.NewEvent ("Home:Customization:Eyes:" + GD.eyes);
				GA.API.Design.NewEvent ("Home:Customization:Mouth:" + GD.mouth);
				// Reports SkateBen10Generic when no skate has been stored.
				GA.API.Design.NewEvent ("Home:Customization:Skate:" + CryptoPlayerPrefs.GetString ("CurrentSkate", "SkateBen10Generic"));
		}

		/// <summary>
		/// Wraps the index before anything reads it. With four sprites, -1 becomes 3 and 4 becomes
		/// 0.
		/// </summary>
		IEnumerator ChangeLevel ()
		{
				if (index < 0) {
						index = LevelSprites.Length - 1; 
				} else if (index >= LevelSprites.Length) {
						index = 0;
				}
				// The ranking and lock state are updated right away, but the level image changes
				// only at the midpoint.
				RankingTournament.Show (Levels [index]);
				if (CryptoPlayerPrefs.GetInt (Levels [index], 0) == 0) {
						btnGoToGame.renderer.material.mainTexture = LockTexture;
						lockIcon.enabled = true;
				} else {
						btnGoToGame.renderer.material.mainTexture = UnlockTexture;
						lockIcon.enabled = false;
				}
				// Arrows and Return stay disabled for the full fade in and out, two half-clips, so
				// flips cannot overlap.
				btnLeft.collider.enabled = false;
				btnRight.collider.enabled = false;
				btnReturn.collider.enabled = false;
				if (TV.ViewCamera.isPlaying) {
						TV.ViewCamera.Stop ();
				}
				TV.ViewCamera.Play ();
				audio.Play ();
				iTween.ColorTo (GrayFox, iTween.Hash ("a", 1, "time", time));
				yield return new WaitForSeconds (time);
				iTween.ColorTo (GrayFox, iTween.Hash ("a", 0, "time", time));
				audio.Stop ();
				LevelImage.sprite = LevelSprites [index];
				yield return new WaitForSeconds (time);
				btnLeft.collider.enabled = true;
				btnRight.collider.enabled = true;
				btnReturn.collider.enabled = true;
		}

		/// <summary>
		/// Marks every level unlocked and clears the lock look on the Go button. It does nothing
		/// before Setup.
		/// </summary>
		public static void UnlockLevels ()
		{
				if (TV == null) {
						return;
				}
				foreach (string lvl in Levels) {
						CryptoPlayerPrefs.SetInt (lvl, 1);
				}
				TV.btnGoToGame.renderer.material.mainTexture = TV.UnlockTexture;
				TV.lockIcon.enabled = false;
		}

		public static void UnlockLevels (string code)
		{
				if (TV == null) {
						return;
				}
				// This local index names the pack's level and hides the static field, which is
				// read below as TelevisionManager.index.
				int index = 0;
				// An unrecognized code keeps index 0, so the first level is the one set.
				switch (code) {
				case "PckAdventureTime":
						index = 2;
						break;
				case "PckBen10":
						index = 1;
						break;
				case "PckWorldOfGumball":
						index = 0;
						break;
				case "PckRegularShow":
						index = 3;
						break;
				}
				CryptoPlayerPrefs.SetInt (Levels [index], 1);
				// The Go button is refreshed only when the unlocked level is the one currently
				// shown.
				if (index == TelevisionManager.index) {
						TV.btnGoToGame.renderer.material.mainTexture = TV.UnlockTexture;
						TV.lockIcon.enabled = false;
				}
		}
}
