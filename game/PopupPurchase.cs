/*
 * Runs the in-app store popup: Setup wires each buy button, starts the billing plugin and asks it
 * for prices of the ids in products. Prices arrive in GetProductsData, are cached in the static
 * InAppPrices and written to the labels, and owned purchases are kept for restore. On a device a
 * buy click goes through ParentalControl, whose BuyAction calls PurchaseProduct; success returns
 * through purchaseSucceededEvent to SetUserContent, which saves unlock flags or adds coins.
 * OnEnable and OnDisable subscribe and unsubscribe these handlers and lock or release the rest of
 * the game while the popup is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPurchase : MonoBehaviour {

	public static bool show = false;
	
	public const string ItemCode = "com.miteza.cn.obvanor.collection";
	public const string GoogleCode = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	public const string tierMix = "01";
	public const string tierAT = "adventuretime";
	public const string tierRS = "regularshow";
	public const string tierBen = "ben10";
	public const string tierGumb = "gumball";
	public const string tierPoses = "poses";
	public const string tierAllGame = "allgame";
	public const string tierDouble = "doublecoin";
	public const string tierCoins1 = "coins1";
	public const string tierCoins2 = "coins2";
	public const string tierCoins3 = "coins3";
	
	/// <summary>
	/// Each store id is ItemCode followed by a tier suffix; the switches in SetPrices,
	/// GetProductsData and SetUserContent match these exact strings.
	/// </summary>
	public const string Mix = ItemCode + tierMix; // com.miteza.cn.obvanor.collection01
	public const string AdvTime = ItemCode + tierAT; // com.miteza.cn.obvanor.collectionadventuretime
	public const string RegShow = ItemCode + tierRS; // com.miteza.cn.obvanor.collectionregularshow
	public const string Ben10 = ItemCode + tierBen; // com.miteza.cn.obvanor.collectionben10
	public const string Gumball = ItemCode + tierGumb; // com.miteza.cn.obvanor.collectiongumball
	public const string Poses = ItemCode + tierPoses; // com.miteza.cn.obvanor.collectionposes
	public const string FullGame = ItemCode + tierAllGame; // com.miteza.cn.obvanor.collectionallgame
	public const string DoubleMoney = ItemCode + tierDouble; // com.miteza.cn.obvanor.collectiondoublecoin
	public const string Coins1 = ItemCode + tierCoins1; // com.miteza.cn.obvanor.collectioncoins1
	public const string Coins2 = ItemCode + tierCoins2; // com.miteza.cn.obvanor.collectioncoins2
	public const string Coins3 = ItemCode + tierCoins3; // com.miteza.cn.obvanor.collectioncoins3
	
	/// <summary>
	/// Keys saved with CryptoPlayerPrefs once a pack is owned, and the names unlockItem looks for
	/// in the swipe list.
	/// </summary>
	public const string Ben10Pack = "PckBen10";
	public const string AdventureTimePack = "PckAdventureTime";
	public const string RegularShowPack = "PckRegularShow";
	public const string GumballPack = "PckWorldOfGumball";
	public const string AllGamePack = "AllGame";
	public const string MixPack = "PckMix";

	public BasicButton btnClose;
	
	public BasicButton btnAllGame;
	
	public BasicButton btnDoubleCoins;

	public BasicButton btnCoins1;
	public BasicButton btnCoins2;
	public BasicButton btnCoins3;

	public BasicButton btnPckMix;
	public BasicButton btnPckBen10;
	public BasicButton btnPckGumball;
	public BasicButton btnPckAdventure;
	public BasicButton btnPckRegularShow;

	public BasicButton btnRestorePurchase;

	/// <summary>
	/// aspecto is the scrolled content; currY, its y at Setup, is the lowest y a drag allows and
	/// YLimit the highest.
	/// </summary>
	public Transform aspecto;
	public Collider myCol;
	public Collider frontBG;
	public float YLimit;
	float currY;

	public Texture2D buttonLock;
	public Texture2D buttonUnLock;

	public TextMesh txMix;
	public TextMesh txAdvTime;
	public TextMesh txRegShow;
	public TextMesh txBen10;
	public TextMesh txGumball;
	public TextMesh txAllGame;
	public TextMesh txCoins1;
	public TextMesh txCoins1_2;
	public TextMesh txCoins2;
	public TextMesh txCoins2_2;
	public TextMesh txCoins3;
	public TextMesh txCoins3_2;
	public TextMesh txDoubleCoins;

	/// <summary>
	/// Ids sent to the inventory query; Poses is not listed, so no price is fetched for it.
	/// </summary>
	string[] products = new string[] {
		Mix, AdvTime, RegShow, Ben10, Gumball, FullGame, DoubleMoney, Coins1, Coins2, Coins3
	};

	public List<ShowAndHideAnim> Anims = new List<ShowAndHideAnim>();

	/// <summary>
	/// Owned purchases from the last inventory query, replayed by RestoreAllPurchases.
	/// </summary>
	List<GooglePurchase> Purchases = new List<GooglePurchase>();
	
	/// <summary>
	/// Set by Setup and used by Show, so Setup must run before Show.
	/// </summary>
	public static PopupPurchase instance = null;

	/// <summary>
	/// Static so prices fetched once outlive this instance; Setup fills the labels from it without
	/// waiting for the query.
	/// </summary>
	public static Dictionary<string, string> InAppPrices = new Dictionary<string, string>();

	/// <summary>
	/// Holds the argument of the last Show so OnDisable knows whether to turn the editor interface
	/// back on.
	/// </summary>
	static bool activeInterface = false;

	// Use this for initialization
	public void Setup () {
		instance = this;

		btnClose.onClick += delegate() {
			Hide();
		};
		
		// In the editor the content is granted at once with no store call; on a device
		// ParentalControl is shown with the id and all buy buttons stay locked until a result or
		// close resets them. Every product button below follows this pattern.
		btnPckMix.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Mix);
			}else{
				ParentalControl.Show(Mix);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnAllGame.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(FullGame);
			}else{
				ParentalControl.Show(FullGame);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnPckBen10.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Ben10);
			}else{
				ParentalControl.Show(Ben10);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnPckGumball.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Gumball);
			}else{
				ParentalControl.Show(Gumball);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnPckAdventure.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(AdvTime);
			}else{
				ParentalControl.Show(AdvTime);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnPckRegularShow.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(RegShow);
			}else{
				ParentalControl.Show(RegShow);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnCoins1.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Coins1);
			}else{
				ParentalControl.Show(Coins1);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnCoins2.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Coins2);
			}else{
				ParentalControl.Show(Coins2);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnCoins3.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(Coins3);
			}else{
				ParentalControl.Show(Coins3);
				BuyButton.lockAllButtons();	
			}
		};
		
		btnDoubleCoins.onClick += delegate() {
			if (Application.isEditor) {
				SetUserContent(DoubleMoney);
			}else{
				ParentalControl.Show(DoubleMoney);
				BuyButton.lockAllButtons();	
			}
		};
		
		// Restore replays the Purchases list from the inventory query; in the editor it goes
		// straight to the failure alert.
		btnRestorePurchase.onClick += delegate() {
			if (Application.isEditor) {
				Fail("isEditor");
			}else{
				BuyButton.lockAllButtons();	
				RestoreAllPurchases();
			}
		};

		// Read before any drag, so the starting height is the scroll minimum.
		currY = aspecto.position.y;

		// Handlers are attached before the query starts so its result reaches GetProductsData or
		// Fail.
		GoogleIAB.init(GoogleCode.Trim());
		GoogleIABManager.queryInventorySucceededEvent += GetProductsData;

		GoogleIABManager.queryInventoryFailedEvent += Fail;
		GoogleIAB.queryInventory(products);

		// Prices cached from an earlier query show right away; the new query overwrites the labels
		// when it returns.
		if (InAppPrices.Count > 0) {
			SetPrices();
		}
		
		// Panels are hidden without animation; OnEnable animates them in.
		foreach(ShowAndHideAnim a in Anims){
			a.HideImd();
		}
	}

	/// <summary>
	/// Copies each cached price into its label; each coin id fills two labels, and ids with no case
	/// are ignored.
	/// </summary>
	void SetPrices() {
		foreach(KeyValuePair<string, string> a in InAppPrices){
			switch(a.Key){
			case Mix:
				txMix.text = a.Value;
				break;
			case AdvTime:
				txAdvTime.text = a.Value;
				break;
			case RegShow:
				txRegShow.text = a.Value;
				break;
			case Ben10:
				txBen10.text = a.Value;
				break;
			case Gumball:
				txGumball.text = a.Value;
				break;
			case DoubleMoney:
				txDoubleCoins.text = a.Value;
				break;
			case Coins1:
				txCoins1.text = a.Value;
				txCoins1_2.text = a.Value;
				break;
			case Coins2:
				txCoins2.text = a.Value;
				txCoins2_2.text = a.Value;
				break;
			case Coins3:
				txCoins3.text = a.Value;
				txCoins3_2.text = a.Value;
				break;
			case FullGame:
				txAllGame.text = a.Value;
				break;
			}
		}
	}
	
	void GetProductsData(List<GooglePurchase> gPurchases, List<GoogleSkuInfo> gInfo) {
		foreach(GoogleSkuInfo a in gInfo){
			// Only the first price seen for an id is cached, while the labels always take the
			// newest one.
			if (!InAppPrices.ContainsKey(a.productId)) {
				InAppPrices.Add(a.productId, a.price);
			}
			switch(a.productId){
			case Mix:
				txMix.text = a.price;
				break;
			case AdvTime:
				txAdvTime.text = a.price;
				break;
			case RegShow:
				txRegShow.text = a.price;
				break;
			case Ben10:
				txBen10.text = a.price;
				break;
			case Gumball:
				txGumball.text = a.price;
				break;
			case DoubleMoney:
				txDoubleCoins.text = a.price;
				break;
			case Coins1:
				txCoins1.text = a.price;
				txCoins1_2.text = a.price;
				break;
			case Coins2:
				txCoins2.text = a.price;
				txCoins2_2.text = a.price;
				break;
			case Coins3:
				txCoins3.text = a.price;
				txCoins3_2.text = a.price;
				break;
			case FullGame:
				txAllGame.text = a.price;
				break;
			}
		}
		// Replaced, not merged, so restore works from the latest query only.
		Purchases = gPurchases;
	}

	void RestoreAllPurchases() { 
		// Each owned purchase takes the same path as a new one, so each shows the success alert;
		// with none the failure alert is shown.
		if(Purchases.Count > 0) { 
			foreach(GooglePurchase item in Purchases) { 
				purchaseSucceededEvent(item); 
			} 
		}else{ 
			Fail("You don't have any purchase to restore"); 
		} 
		BuyButton.resetAllButtons();
	} 

	#region AppearDisappear
	/// <summary>
	/// buttons is kept in activeInterface for OnDisable; activating the object runs OnEnable.
	/// </summary>
	public void Show(bool buttons){
		activeInterface = buttons;

		instance.gameObject.SetActive(true);
	}
	
	void OnEnable() {
		// Lockdown stays on until OnDisable, and each += here has a matching -= there, so handlers
		// do not pile up across openings.
		TelevisionManager.Lockdown = true;
		GoogleIABManager.purchaseFailedEvent += Fail;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		ParentalControl.BuyAction += PurchaseProduct;
		ParentalControl.OnClosed += BuyButton.resetAllButtons;
		
		// The backdrop starts fully transparent and fades to alpha 0.75 over half a second.
		myCol.renderer.material.color = new Color(0,0,0,0);
		iTween.ColorTo(myCol.gameObject, iTween.Hash("a", 0.75f, "time", 0.5f));
		
		foreach(ShowAndHideAnim a in Anims){
			a.Show();
		}
	}
	
	void OnDisable() {
		TelevisionManager.Lockdown = false;
		GoogleIABManager.purchaseFailedEvent -= Fail;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		ParentalControl.BuyAction -= PurchaseProduct;
		ParentalControl.OnClosed -= BuyButton.resetAllButtons;
		
		// EditionManager's buttons and guis come back only when Show was given true; the state
		// returns to Playing either way.
		if (activeInterface){
			EditionManager.instance.buttons.SetActive(true);
			EditionManager.instance.guis.SetActive(true);
			if (EditionManager.instance.manager)
				EditionManager.instance.manager.SetActive(true);
		}

		EditionManager.instance.state = EditionManager.GameState.Playing;
	}
	
	/// <summary>
	/// Panels animate out and the backdrop fades over 1.4 s; Die deactivates the object at 1.5 s,
	/// after the fade, which runs OnDisable.
	/// </summary>
	void Hide(){
		foreach(ShowAndHideAnim a in Anims){
			a.Hide();
		}
		
		iTween.ColorTo(myCol.gameObject, iTween.Hash("a", 0, "time", 1.4f));
		Invoke("Die", 1.5f);
	}

	void Die(){
		gameObject.SetActive(false);
	}
	#endregion
	void Update () {
		// Dragging on the backdrop moves the content by the first touch's vertical delta times
		// 0.025, so a 40-pixel drag moves it 1 unit, then y is clamped between currY and YLimit.
		if(Mouse.State.Equals(Mouse.States.press) && Mouse.hasCollided(myCol)){
			float divProporcao = 2.5f;			
			float mDir = Input.GetTouch(0).deltaPosition.y * (0.01f * divProporcao);			
			aspecto.position += new Vector3(0,mDir,0);
			float normY = Mathf.Clamp(aspecto.position.y, currY, YLimit);			
			aspecto.position = new Vector3(aspecto.position.x, normY, aspecto.position.z);
		}
	}
	
	#region BUY
	
	/// <summary>
	/// Static so ParentalControl.BuyAction can call it; the result returns through the events
	/// subscribed in OnEnable.
	/// </summary>
	public static void PurchaseProduct(string productID) {
		GoogleIAB.purchaseProduct(productID);
	}
	
	/// <summary>
	/// Both Fail overloads release the buy buttons and show the failure alert; the argument is not
	/// used.
	/// </summary>
	void Fail(BlackBerryIAP.ErrorEventArgs error){
		BuyButton.resetAllButtons();
		AlertManager.Show(AlertManager.Alert.Fail);
	}
	
	void Fail(string error){
		BuyButton.resetAllButtons();
		AlertManager.Show(AlertManager.Alert.Fail);
	}
	
	/// <summary>
	/// Releases the buttons without any alert.
	/// </summary>
	public static void CancelledEvent(string error){
		BuyButton.resetAllButtons();
	}
	
	#endregion
	
	void purchaseSucceededEvent(GooglePurchase transaction) {
		SetUserContent(transaction.productId);
	}

	/// <summary>
	/// Maps a store id to its reward: packs save a flag under their pack key and unlock it in the
	/// scene, coin packs add 5000, 12000 or 30000 coins, the full game unlocks five packs plus
	/// tables and levels, and double coin sets UserInfo.doubleCoin. Any id, even one with no case,
	/// ends with the success alert.
	/// </summary>
	void SetUserContent(string id){
		string pckID = string.Empty;

		switch(id){
		case Mix:
			pckID = MixPack;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case AdvTime:
			pckID = AdventureTimePack;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case Ben10:
			pckID = Ben10Pack;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case Gumball:
			pckID = GumballPack;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case RegShow:
			pckID = RegularShowPack;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case Poses:
			pckID = "PckPoses";
			CryptoPlayerPrefs.SetInt(pckID, 1);
			unlockItem(pckID);
			break;
		case Coins1:
			pckID = "CoinPack1";
			UserInfo.Coins += 5000;
			EditionManager.ShowMoney(UserInfo.Coins);
			break;
		case Coins2:
			pckID = "CoinPack2";
			UserInfo.Coins += 12000;
			EditionManager.ShowMoney(UserInfo.Coins);
			break;
		case Coins3:
			pckID = "CoinPack3";
			UserInfo.Coins += 30000;
			EditionManager.ShowMoney(UserInfo.Coins);
			break;
		case FullGame:
			pckID = AllGamePack;
			// Poses is not among these, so the full game does not set its flag.
			string[] itIds = new string[]{ MixPack, AdventureTimePack, Ben10Pack, GumballPack, RegularShowPack };
			foreach(string item in itIds){
				CryptoPlayerPrefs.SetInt(item, 1);
				unlockItem(item);
			}
			SkatesManager.SKM.UnlockTables();
			TelevisionManager.UnlockLevels();
			CryptoPlayerPrefs.SetInt(pckID, 1);
			break;
		case DoubleMoney:
			pckID = "DoubleCoin";
			UserInfo.doubleCoin = true;
			CryptoPlayerPrefs.SetInt(pckID, 1);
			break;
		}
		AlertManager.Show(AlertManager.Alert.Success);
		BuyButton.resetAllButtons();
	}

	/// <summary>
	/// Unlocks tables and levels for the pack, then finds the swipe-list child whose second
	/// dash-separated name part equals the key, e.g. 3-PckMix for PckMix, and destroys its Spell
	/// child; only the first match is changed.
	/// </summary>
	public static void unlockItem(string item){
		Transform listSwipe = EditionManager.instance.customizeObvanor.listSwipe.transform;
		SkatesManager.SKM.UnlockTables(item);
		TelevisionManager.UnlockLevels(item);
		foreach(Transform child in listSwipe){
			string[] name = child.name.Split('-');
			if (name[1].Equals(item)){
				if (child.FindChild("Spell"))
					Destroy(child.FindChild("Spell").gameObject);
				break;
			}
		}
	}
}
