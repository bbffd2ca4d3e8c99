/*
 * Coin-pack popup with three buttons; each button stores its coin amount in Value and then starts
 * a purchase through ParentalControl. Setup must run before Show because it fills the static agm.
 * OnEnable wires up the store and parental events and OnHide removes them. A successful store
 * callback maps the product id back to an amount and credits it through AddQuantity.
 */
using UnityEngine;
public class BuyCoinsPopUp : MonoBehaviour
{
	public const int Value1 = 5000;
	public const int Value2 = 12000;
	public const int Value3 = 30000;

	private static BuyCoinsPopUp agm;

	public BasicButton btnCoins1, btnCoins2, btnCoins3, btnClose;
	public GameObject Center, BG, BlackFront;

	private string bought = string.Empty;
	/// <summary>
	/// Holds the coins that AddQuantity credits; it is set when a button is pressed and set again
	/// by the success callback.
	/// </summary>
	private int Value;

	private Vector3 scale;


	public void Setup()
	{
		agm = this;
		scale = Center.transform.localScale;

		#region Actions
		agm.btnClose.onClick	+= delegate{ OnHide(); };

		agm.btnCoins1.onClick	+= delegate
		{
			// Value is set before the editor check, so the editor shortcut credits the right
			// amount without a store.
			Value = Value1;
			if (Application.isEditor) {AddQuantity(); return;}
			bought = "CoinPack1";
			ParentalControl.Show(PopupPurchase.Coins1);
			BlackFront.SetActive(true);
		};

		agm.btnCoins2.onClick	+= delegate
		{
			Value = Value2;
			if (Application.isEditor) {AddQuantity(); return;}
			bought = "CoinPack2";
			ParentalControl.Show(PopupPurchase.Coins2);
			BlackFront.SetActive(true);		
		};

		agm.btnCoins3.onClick	+= delegate
		{
			Value = Value3;
			if (Application.isEditor) {AddQuantity(); return;}
			bought = "CoinPack3";
			ParentalControl.Show(PopupPurchase.Coins3);
			BlackFront.SetActive(true);
		};
		#endregion
	}

	public static void Show()
	{
		agm.gameObject.SetActive(true);
	}

	void OnEnable()
	{
		// Unlike AllGameManager, this popup clears Lockdown in OnHide rather than after the hide
		// animation.
		TelevisionManager.Lockdown = true;

		GoogleIABManager.purchaseFailedEvent 	+= Fail;
		GoogleIABManager.purchaseSucceededEvent	+= purchaseSucceededEvent;

		ParentalControl.BuyAction	+= PopupPurchase.PurchaseProduct;
		ParentalControl.OnClosed	+= CloseParental;

		Center.transform.localScale	= Vector3.zero;
		BG.renderer.material.color 	= new Color(0,0,0,0);

		iTween.ScaleTo(Center, iTween.Hash("scale", scale, "time", .5f, "easetype", iTween.EaseType.spring));
		iTween.ColorTo(BG, iTween.Hash("a", .5f, "time", .5f));
	}

	void OnHide()
	{
		TelevisionManager.Lockdown = false;

		GoogleIABManager.purchaseFailedEvent 	-= Fail;
		GoogleIABManager.purchaseSucceededEvent	-= purchaseSucceededEvent;

		ParentalControl.BuyAction	-= PopupPurchase.PurchaseProduct;
		ParentalControl.OnClosed	-= CloseParental;

		iTween.ScaleTo(Center, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.spring));
		iTween.ColorTo(BG, iTween.Hash("a", 0, "time", .25f));

		Invoke("disableMe", 0.25f);
	}

	#region Purchase
	void Fail(BlackBerryIAP.ErrorEventArgs error)
	{
		CloseParental();
		AlertManager.Show(AlertManager.Alert.Fail);
	}

	void Fail(string error)
	{
		CloseParental();
		AlertManager.Show(AlertManager.Alert.Fail);
	}

	void purchaseSucceededEvent(GooglePurchase transaction = null)
	{
		// The default null lets the handler be called with no argument, in which case it does
		// nothing.
		if (transaction == null) return;
		switch (transaction.productId)
		{
			case PopupPurchase.Coins1:	Value = Value1;	break;
			case PopupPurchase.Coins2:	Value = Value2;	break;
			case PopupPurchase.Coins3:	Value = Value3;	break;
			// Unknown product ids return early, which leaves BlackFront on and the popup open.
			default: return;
		}
		AddQuantity();
	}

	void AddQuantity()
	{
		CloseParental();
		// Example: buying Coins2 with 1000 coins gives 13000, and ShowMoneyExtra receives 12000
		// and 13000.
		UserInfo.Coins+=Value;
		EditionManager.ShowMoneyExtra (Value, UserInfo.Coins);
		AlertManager.Show(AlertManager.Alert.Success);
		OnHide();
	}

	void CloseParental(){ BlackFront.SetActive(false); }
	#endregion

	/// <summary>
	/// Runs 0.25 s after OnHide, once the shrink tween has finished.
	/// </summary>
	void disableMe(){ agm.gameObject.SetActive(false); }
}
