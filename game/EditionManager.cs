/*
 * The room hub of the Obvanor scene, reached through EditionManager.instance. Start sets up every
 * part of the room (the pop-ups first, then the customizers, the Obvanor's before the rooms' as it
 * frees the basic package they read, then the skates, the photo and the TV), shows the coins and
 * joins the hub's buttons: a part opens over the room and hides the buttons; goToGame closes the
 * parts and ReturnToMain brings the room back in the Playing state. While the rooms palette is out,
 * a tapped sphere puts its scenario on the background.
 */
using UnityEngine;

public class EditionManager : MonoBehaviour
{
	public enum GameState
	{
		Playing,
		Customize,
		Room,
		Skates,
		Photo,
		Store,
		Television
	}

	public static EditionManager instance;
	public static bool LockButtons = false;

	[HideInInspector]
	public GameState state;

	public GameObject buttons;
	public GameObject guis;
	public GameObject manager;
	public GameObject moneyInfo;
	public GameObject obvanor;
	public GameObject ObvanorSkate;
	public Renderer background;
	public TextMesh userMoney;
	public UITutorial tutorial;
	[HideInInspector]
	public Vector3 obvanorPos;

	public CustomObvanor customizeObvanor;
	public CustomRoom customizeRoom;
	public Photograph photoManager;
	[SerializeField]
	private SkatesManager skates;
	[SerializeField]
	private TelevisionManager television;
	[SerializeField]
	private PopupPurchase store;
	[SerializeField]
	private ItemPurchase itemPurchase;
	[SerializeField]
	private AlertManager alert;
	[SerializeField]
	private ParentalControl parental;
	[SerializeField]
	private BuyCoinsPopUp buyCoins;
	[SerializeField]
	private AllGameManager allGame;

	public BasicButton goStore;
	[SerializeField]
	private BasicButton btnCustomize, btnRoom, btnSkates, btnSkatesReturn, btnPhoto, btnPlay, btnBack;

	void Awake()
	{
		instance = this;
		LockButtons = false;
		obvanorPos = obvanor.transform.position;
	}

	void Start()
	{
		alert.Setup();
		parental.Setup();
		itemPurchase.Setup();
		buyCoins.Setup();
		allGame.Setup();
		store.Setup();
		customizeObvanor.Setup();
		customizeRoom.Setup();
		skates.Setup();
		photoManager.Setup();
		television.Setup();

		ShowMoney(UserInfo.Coins);
		state = GameState.Playing;

		btnCustomize.onClick += () => {
			Open(GameState.Customize, customizeObvanor.gameObject);
			tutorial.Show(UITutorial.Tutorial.Costumes);
		};
		btnRoom.onClick += () => {
			Open(GameState.Room, customizeRoom.gameObject);
		};
		btnSkates.onClick += () => {
			Open(GameState.Skates, skates.gameObject);
			ObvanorSkate.SetActive(true);
			tutorial.Show(UITutorial.Tutorial.Skates);
		};
		btnSkatesReturn.onClick += goToGame;
		btnPhoto.onClick += () => {
			state = GameState.Photo;
			moneyInfo.SetActive(false);
			photoManager.gameObject.SetActive(true);
		};
		btnPlay.onClick += () => {
			state = GameState.Television;
			buttons.SetActive(false);
			TelevisionManager.Show();
		};
		goStore.onClick += () => {
			// Over the room the store hides the hub and PopupPurchase brings it back; over a part it only covers it.
			bool overRoom = state == GameState.Playing;
			if (overRoom) {
				state = GameState.Store;
				buttons.SetActive(false);
				guis.SetActive(false);
				if (manager)
					manager.SetActive(false);
			}
			store.Show(overRoom);
		};
		btnBack.onClick += () => {
			LockButtons = true;
			ObvanorLoader.LoadLevel("MainMenu");
		};
	}

	void Update()
	{
		if (Mouse.State != Mouse.States.endPress || !customizeRoom.roomsPalette.activeInHierarchy)
			return;
		// The palette's last child is not a sphere; sphere i shows scenario i + 1.
		Transform palette = customizeRoom.roomsPalette.transform;
		for (int i = 0; i < palette.childCount - 1; i++) {
			if (Mouse.hasCollidedFirst(palette.GetChild(i).collider) && Mouse.GetTouch.distPosMag < 30f) {
				CustomRoom.ChangeBackground(i + 1);
				break;
			}
		}
	}

	void Open(GameState newState, GameObject part)
	{
		state = newState;
		buttons.SetActive(false);
		part.SetActive(true);
	}

	public void goToGame()
	{
		customizeObvanor.gameObject.SetActive(false);
		customizeRoom.gameObject.SetActive(false);
		skates.gameObject.SetActive(false);
		ObvanorSkate.SetActive(false);
		ReturnToMain();
	}

	public void ReturnToMain()
	{
		buttons.SetActive(true);
		guis.SetActive(true);
		if (manager)
			manager.SetActive(true);
		moneyInfo.SetActive(true);
		state = GameState.Playing;
	}

	public static void ShowMoney(int coins)
	{
		if (instance == null)
			return;
		LeanTween.cancel(instance.gameObject);
		instance.userMoney.text = coins.ToString();
	}

	// Counts the money up from what it was before the extra coins came in.
	public static void ShowMoneyExtra(int extra, int coins)
	{
		LeanTween.cancel(instance.gameObject);
		LeanTween.value(instance.gameObject, (float v) => {
			instance.userMoney.text = ((int)v).ToString();
		}, coins - extra, coins, 1f);
	}
}
