/*
 * Drives a purchase popup that offers either the whole game or one content pack, and passes the
 * buy request through ParentalControl to the store. Setup must run first, because it stores the
 * instance in the static agm that the static Show reads. Show fills the labels, picks which child
 * panel is visible and activates the object, which fires OnEnable. OnEnable subscribes to the
 * store and parental events and animates the popup in. OnHide unsubscribes, animates it out and
 * schedules disableMe after the same 0.25 s, while the static Pack holds the offered product id
 * between Show and the purchase handlers.
 */
using UnityEngine;
public class AllGameManager : MonoBehaviour
{
	private static AllGameManager agm;

	[SerializeField]
	private BasicButton btnBuyAllGame, btnBuyCustom, btnCloseAll, btnCloseCustom;
	public GameObject Center, BG, BlackFront;
	[SerializeField]
	private SpriteRenderer iconPack;
	[SerializeField]
	private TextMesh txPriceAll, txPricePack, txTitlePack;

	[SerializeField]
	private TextMesh[] packValues = new TextMesh[4];
	/// <summary>
	/// Show copies these four per-pack counts into packValues; generical is not filled but is
	/// pointed at one of the other two arrays.
	/// </summary>
	private int[] othersValues = new int[4] { 5, 4, 1, 5 }, ben10Values = new int[4] { 7, 3, 1, 5 }, generical = new int[4];

	private Vector3 scale;

	public void Setup()
	{
		agm = this;
		// The inspector scale is kept so that OnEnable can tween Center from zero back up to it.
		scale = Center.transform.localScale;

		#region Actions
		agm.btnCloseAll.onClick		+= delegate{ OnHide(); };
		agm.btnCloseCustom.onClick	+= delegate{ OnHide(); };

		agm.btnBuyCustom.onClick	+= delegate
		{
			// In the editor there is no store, so the button shows the failure alert instead of
			// opening the parental check.
			if (Application.isEditor){ Fail("isEditor"); return; }
			// Pack is whatever the last Show call set; BlackFront stays on until ClosedParental
			// runs on close, failure or success.
			ParentalControl.Show(Pack);
			BlackFront.SetActive(true);
		};

		agm.btnBuyAllGame.onClick	+= delegate
		{
			if (Application.isEditor){ Fail("isEditor"); return; }
			ParentalControl.Show(Pack);
			BlackFront.SetActive(true);
		};
		#endregion
	}

	static string Pack = string.Empty;
	public static void Show(string pck)
	{
		Pack = pck;
		if (Pack == PopupPurchase.FullGame)
		{
			if (PopupPurchase.InAppPrices.Count > 0)
				agm.txPriceAll.text = PopupPurchase.InAppPrices[Pack];
		}else
		{
			string picture = string.Empty, localization = string.Empty;
			switch (Pack)
			{
				case PopupPurchase.AdvTime: 	picture = "PckAdventureTime";	localization = "AT_Pack";		break;
				case PopupPurchase.RegShow: 			picture = "PckRegularShow";		localization = "RS_Pack";		break;
				case PopupPurchase.Ben10: 			picture = "PckBen10";			localization = "B10_Pack";		break;
				case PopupPurchase.Gumball: 			picture = "PckWorldOfGumball";	localization = "TAWOG_Pack";	break;
			}

			// Example: the pack that selects ben10Values gives labels 7, 3, 1, 5, and any other
			// pack gives 5, 4, 1, 5, apart from the case below.
			agm.generical = Pack == PopupPurchase.Ben10 ? agm.ben10Values : agm.othersValues;

			for (int i = 0; i < agm.packValues.Length; i++)
			{
				// For this pack the third label reads 0, so its row becomes 5, 4, 0, 5.
				if (Pack == PopupPurchase.Gumball && i == 2)
					agm.packValues[i].text = "0";
				else
					agm.packValues[i].text = agm.generical[i].ToString();
			}

			LocationText text = LocalizationManager.GetText(localization);
			agm.txTitlePack.text = StringHelper.StringBreaker(text.text, 30, Application.systemLanguage == SystemLanguage.Arabic);

			// A pack that matches no case above leaves picture empty, so the load path is just the
			// folder prefix.
			agm.iconPack.sprite = Resources.Load("Obvanor/" + picture, typeof(Sprite)) as Sprite;

			// The price label keeps its previous text when prices are not loaded or do not include
			// this pack.
			if (PopupPurchase.InAppPrices.Count > 0 && PopupPurchase.InAppPrices.ContainsKey(Pack))
				agm.txPricePack.text = PopupPurchase.InAppPrices[Pack];
		}

		// Only one of the two panels is shown, chosen by whether Pack is the full-game id.
		agm.Center.transform.FindChild("AllGame").gameObject.SetActive (Pack == PopupPurchase.FullGame);
		agm.Center.transform.FindChild("CustomPackages").gameObject.SetActive (Pack != PopupPurchase.FullGame);

		agm.gameObject.SetActive(true);
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseFailedEvent 	+= Fail;
		GoogleIABManager.purchaseSucceededEvent	+= purchaseSucceededEvent;

		ParentalControl.BuyAction	+= PopupPurchase.PurchaseProduct;
		ParentalControl.OnClosed	+= ClosedParental;

		Center.transform.localScale	= Vector3.zero;
		// Alpha starts at 0 so the tween below fades the backdrop in to 0.5.
		BG.renderer.material.color 	= new Color(0,0,0,0);
		
		iTween.ScaleTo(Center, iTween.Hash("scale", scale, "time", .5f, "easetype", iTween.EaseType.spring));
		iTween.ColorTo(BG, iTween.Hash("a", .5f, "time", .5f));

		// Lockdown stays true while the popup is open and is cleared only in disableMe, after the
		// hide animation.
		TelevisionManager.Lockdown = true;
	}

	void OnHide()
	{
		GoogleIABManager.purchaseFailedEvent 	-= Fail;
		GoogleIABManager.purchaseSucceededEvent	-= purchaseSucceededEvent;

		ParentalControl.BuyAction	-= PopupPurchase.PurchaseProduct;
		ParentalControl.OnClosed	-= ClosedParental;

		iTween.ScaleTo(Center, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.spring));
		iTween.ColorTo(BG, iTween.Hash("a", 0, "time", .25f));

		// The 0.25 s delay matches the tween time, so the object is deactivated only after it has
		// shrunk.
		Invoke("disableMe", 0.25f);
	}

	#region Purchase
	void Fail(BlackBerryIAP.ErrorEventArgs error)
	{
		// Both failure overloads hide the BlackFront overlay and show the fail alert; the string
		// form is also used by the editor shortcut.
		ClosedParental();
		AlertManager.Show(AlertManager.Alert.Fail);
	}

	void Fail(string error)
	{
		ClosedParental();
		AlertManager.Show(AlertManager.Alert.Fail);
	}

	void purchaseSucceededEvent(GooglePurchase transaction)
	{
		ClosedParental();
		string localytics = string.Empty;
		// Coin products fall through with an empty label: nothing is unlocked, but the success
		// alert, the analytics event and the hide still run.
		switch (transaction.productId)
		{
			case PopupPurchase.Coins1:
			case PopupPurchase.Coins2:
			case PopupPurchase.Coins3:
				break;
			case PopupPurchase.AdvTime:
				localytics = "PckAdventureTime";
				// Each pack is stored as a flag of 1 under its picture name, which is the same
				// name Show loads as the icon.
				CryptoPlayerPrefs.SetInt(localytics, 1);
				PopupPurchase.unlockItem(localytics);
				break;
			case PopupPurchase.Ben10:
				localytics = "PckBen10";
				CryptoPlayerPrefs.SetInt(localytics, 1);
				PopupPurchase.unlockItem(localytics);
				break;
			case PopupPurchase.Gumball:
				localytics = "PckWorldOfGumball";
				CryptoPlayerPrefs.SetInt(localytics, 1);
				PopupPurchase.unlockItem(localytics);
				break;
			case PopupPurchase.RegShow:
				localytics = "PckRegularShow";
				CryptoPlayerPrefs.SetInt(localytics, 1);
				PopupPurchase.unlockItem(localytics);
				break;
			case PopupPurchase.FullGame:
				localytics = "AllGame";
				// The full game sets all five pack flags, unlocks tables and levels, and then
				// records its own flag.
				string[] items = new string[5]{"PckMix", "PckAdventureTime", "PckBen10", "PckWorldOfGumball", "PckRegularShow"};
				foreach (string it in items)
				{
					CryptoPlayerPrefs.SetInt(it, 1);
					PopupPurchase.unlockItem(it);
				}
					SkatesManager.SKM.UnlockTables();
					TelevisionManager.UnlockLevels();
				CryptoPlayerPrefs.SetInt(localytics, 1);
				break;
		}
		AlertManager.Show(AlertManager.Alert.Success);
		// The event name ends with the label chosen above, which is empty for coin products.
		GA.API.Design.NewEvent("PurchasedProduct:"+localytics);
		OnHide();
	}

	void ClosedParental(){ BlackFront.SetActive(false); }
	#endregion

	void disableMe(){ 
		TelevisionManager.Lockdown = false;
		agm.gameObject.SetActive(false); }
}
