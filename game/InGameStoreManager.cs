/*
 * Runs the in-app store popup on Google Play billing. Setup registers the static instance and
 * wires the buttons. Until an inventory query has succeeded, it also initializes billing and
 * queries the four product ids, caching each returned price in encrypted prefs for the labels. A
 * product button opens the parental-control gate with that product's id. PurchaseProduct consumes
 * a pack that is still flagged as bought before buying it again, and a successful purchase grants
 * coins or unlocks content, then shows the result and hides the loading indicator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZKWCryptoPlayerPrefs;


public class InGameStoreManager : MonoBehaviour {
	
	
	
	#region Variables
	private static InGameStoreManager storeManager = null;

	[SerializeField] private TextMesh TxtStars1;
	[SerializeField] private TextMesh TxtStars2;
	[SerializeField] private TextMesh TxtStars3;
	[SerializeField] private TextMesh TxtAllGame;
	
	[SerializeField] private BasicButton buttonStars1;
	[SerializeField] private BasicButton buttonStars2;
	[SerializeField] private BasicButton buttonStars3;
	[SerializeField] private BasicButton buttonStarsAll;
	[SerializeField] private BasicButton buttonClose;
	
	
	private static bool InAppSetup = false;
	
	private UIPopUp popUp;
	
	private Action response;
	
	
		
	private List<GooglePurchase> Purchases = new List<GooglePurchase>();
	/// <summary>
	/// Index order matters: SetLabelPrices and the purchase buttons read entry 0 as the complete
	/// game and entries 1 to 3 as the three packs.
	/// </summary>
	private string[] ProductList = {	"com.sylenex.obvanor.completegame", 																
		"com.sylenex.obvanor.packmini"	,
		"com.sylenex.obvanor.packmedium"	,
		"com.sylenex.obvanor.packsuper"	
	}; 
	
	#endregion
	
	public void Setup(){
		
		storeManager = this;
		
		popUp = GetComponent<UIPopUp>();
		popUp.Setup(.25f);
		buttonStars1.onClick += PurchaseStars1;
		buttonStars2.onClick += PurchaseStars2;		
		buttonStars3.onClick += PurchaseStars3;		
		buttonStarsAll.onClick += PurchaseAllGame;
		buttonClose.onClick += () => {
			popUp.Hide(0);
			if(response != null)
				response();
		};
		
		
		// InAppSetup becomes true only inside the inventory success handler, so a failed or still
		// pending query lets a later Setup call run init and add the handlers again.
		if(InAppSetup)
			return;
		
		
		GoogleIAB.init(	"YOUR_GOOGLE_PLAY_PUBLIC_KEY".Trim());
		
		GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> gPurchases, List<GoogleSkuInfo> gInfo) => {
			foreach(GoogleSkuInfo gsku in gInfo){
				// Prices are stored under "<productId>-Price", the key that SetInAppPrice reads
				// back.
				CryptoPlayerPrefs.SetString(gsku.productId+"-Price", gsku.price);
			}
			
			Purchases = gPurchases;
			
			SetLabelPrices();
			InAppSetup = true;
		};
		
		GoogleIABManager.queryInventoryFailedEvent +=  ( string fail) => {
			Debug.Log("Can't load products: "+fail);
		};
		
		GoogleIAB.queryInventory(ProductList);
	}
	
	
	/// <summary>
	/// The stored response runs when the close button is pressed; passing null just hides the
	/// popup.
	/// </summary>
	public static void Show(Action response = null){
		if(storeManager == null)
			return;
		
		storeManager.popUp.Show();
		storeManager.response = response;
	}
	
	
	public void OnShow(){
		storeManager.popUp.Show();
	}
	
	
	
	private void SetLabelPrices(){
		SetInAppPrice(TxtStars1, ProductList[1]);
		SetInAppPrice(TxtStars2, ProductList[2]);
		SetInAppPrice(TxtStars3, ProductList[3]);
		
		SetInAppPrice(TxtAllGame, ProductList[0]);
	}
	
	
	private void OnEnable() {
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFail;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumeProductSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumeProductFailed;
		
		// Labels are refilled from cached prices on enable, so they show the last known values
		// before the current query returns.
		SetLabelPrices();
	}
	
	private void OnDisable() {
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFail;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeProductSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeProductFailed;
	}
	
	
	public void PurchaseStars1(){
		UIParentalControl.Show(ProductList[1]);
	}
	
	public void PurchaseStars2(){
		UIParentalControl.Show(ProductList[2]);
	}	
	public void PurchaseStars3(){
		UIParentalControl.Show(ProductList[3]);
	}
	
	
	public void PurchaseAllGame(){
		UIParentalControl.Show(ProductList[0]);
	}
	
	/// <summary>
	/// For the three packs, a pack still flagged as purchased is consumed first, and
	/// ConsumeProductSucceeded then clears the flag and starts the purchase. Any other id, such as
	/// the complete game, is bought directly. Loading is shown here and hidden by OnPurchaseSuccess
	/// or OnPurchaseFail.
	/// </summary>
	public static void PurchaseProduct(string id){
		switch(id){
			case "com.sylenex.obvanor.packmini":
				if(StoreManager.PurchasedStars1){
					GoogleIAB.consumeProduct(id);	
				}else{
					GoogleIAB.purchaseProduct(id);
				}
			break;
				
			case "com.sylenex.obvanor.packmedium":
				if(StoreManager.PurchasedStars2){
					GoogleIAB.consumeProduct(id);	
				}else{
					GoogleIAB.purchaseProduct(id);
				}
			break;
				
			case "com.sylenex.obvanor.packsuper":
				if(StoreManager.PurchasedStars3){
					GoogleIAB.consumeProduct(id);					
				}else{
					GoogleIAB.purchaseProduct(id);
				}
			break;
			
			default:
			GoogleIAB.purchaseProduct(id);
			break;		
		}
		
		
		
		Loading.Show(true);
	}
	
	
	private void purchaseSucceededEvent( GooglePurchase transaction ) {
		OnPurchaseSuccess(transaction.productId);
	}
	
	
	
	private void ConsumeProductSucceeded( GooglePurchase consumed ) {
		// A consumed id other than the three packs matches no case, so no purchase follows it.
		switch(consumed.productId){
			case "com.sylenex.obvanor.packmini":				
				StoreManager.PurchasedStars1 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
			break;
				
			case "com.sylenex.obvanor.packmedium":
				StoreManager.PurchasedStars2 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
			break;
				
			case "com.sylenex.obvanor.packsuper":
				StoreManager.PurchasedStars3 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
			break;
				
		}
	}
	
	
	private void ConsumeProductFailed( string s ) {
		// A failed consume is reported like a failed purchase, which also hides the loading
		// indicator.
		OnPurchaseFail(s);
	}
	
	
	private void OnPurchaseSuccess(string id){
		
		string eventName = string.Empty;
		switch(id){
			case "com.sylenex.obvanor.packmini":
				eventName = "packmini";
				// The packs add 200, 500 or 1000 to the main player's money and set their flag, so
				// the next buy of the same pack consumes it first.
				GM.instance.mainPlayer.properties.mainMoney+=200;
				
				
				StoreManager.PurchasedStars1 = true;
			break;
				
			case "com.sylenex.obvanor.packmedium":
				eventName = "packmedium";
				GM.instance.mainPlayer.properties.mainMoney+=500;
				
				StoreManager.PurchasedStars2 = true;
			break;
				
			case "com.sylenex.obvanor.packsuper":
				eventName = "packsuper";
				GM.instance.mainPlayer.properties.mainMoney+=1000;
				
				StoreManager.PurchasedStars3 = true;
			break;
				
			case "com.sylenex.obvanor.completegame":
				eventName = "completegame";
				// The complete game sets each pack key to 1, unlocks tables if a SkatesManager
				// instance exists, and stores 1 under its own event name.
				string[] packs = {"PckMix","PckAdventureTime","PckBen10","PckWorldOfGumball","PckRegularShow"};
				foreach(string s in packs){
					CryptoPlayerPrefs.SetInt(s, 1);
				}
				if(SkatesManager.SKM != null) SkatesManager.SKM.UnlockTables();
				CryptoPlayerPrefs.SetInt(eventName, 1);
			break;					
		}
		
		
		//Response here
		UIResponse.Show(UIResponse.Response.Success);
		
		Loading.Show(false);
	}
	
	
	private void OnPurchaseFail(string error){
		// The error text is not shown, so the user sees only the generic failure response.
		UIResponse.Show(UIResponse.Response.Fail);
		
		Loading.Show(false);
	}
	
	
	
	public static void SetInAppPrice(TextMesh lbl, string id){
		// The label is left unchanged when no price has been cached for the id.
		if(CryptoPlayerPrefs.HasKey(id+"-Price"))
			lbl.text = CryptoPlayerPrefs.GetString(id+"-Price");
	}
}
