/*
 * Runs the in-app store popup on top of the Google Play billing plugin. Setup queries the product
 * inventory once per run, caches each price under the product id plus "-Price", and retries up to
 * three times on failure. A purchase button first opens the parental check, which then calls
 * PurchaseProduct. Results arrive through plugin events that are subscribed only while this
 * component is enabled. OnPurchaseSuccess grants coins or unlocks all content and records flags in
 * CryptoPlayerPrefs. The Loading overlay stays up from the purchase request until a success or
 * failure handler hides it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPopUp))]
public class StoreManager : MonoBehaviour
{
	#region CONSTS
	const string PurchaseCode = "com.sylenex.obvanor.";

	public const string tierAllGame = "completegame";
	public const string tierStars1 = "packmini";
	public const string tierStars2 = "packmedium";
	public const string tierStars3 = "packsuper";
	
	public const string AllGame = "com.sylenex.obvanor.completegame";
	public const string Stars1 = "com.sylenex.obvanor.packmini";
	public const string Stars2 = "com.sylenex.obvanor.packmedium";
	public const string Stars3 = "com.sylenex.obvanor.packsuper";

	public const string GoogleCode = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	#endregion

	/// <summary>
	/// A stored flag means a star pack was bought and not yet consumed, and PurchaseProduct
	/// consumes it before buying that pack again; setting false deletes the key rather than storing
	/// 0.
	/// </summary>
	public static bool PurchasedStars1
	{
		get { return CryptoPlayerPrefs.HasKey(Stars1 + "-purchased"); }
		set
		{
			if(value == true)
			{
				CryptoPlayerPrefs.SetInt(Stars1 + "-purchased", 1);
			}
			else
			{
				CryptoPlayerPrefs.DeleteKey(Stars1 + "-purchased");
			}
		}
	}

	public static bool PurchasedStars2
	{
		get { return CryptoPlayerPrefs.HasKey(Stars2 + "-purchased"); }
		set
		{
			if(value == true)
			{
				CryptoPlayerPrefs.SetInt(Stars2 + "-purchased", 1);
			}
			else
			{
				CryptoPlayerPrefs.DeleteKey(Stars2 + "-purchased");
			}
		}
	}

	public static bool PurchasedStars3
	{
		get { return CryptoPlayerPrefs.HasKey(Stars3 + "-purchased"); }
		set
		{
			if(value == true)
			{
				CryptoPlayerPrefs.SetInt(Stars3 + "-purchased", 1);
			}
			else
			{
				CryptoPlayerPrefs.DeleteKey(Stars3 + "-purchased");
			}
		}
	}

	#region REFERENCES
	private UIPopUp popUp;
	#endregion
	[SerializeField]
	private UILabel TxtStars1;
	[SerializeField]
	private UILabel TxtStars2;
	[SerializeField]
	private UILabel TxtStars3;
	[SerializeField]
	private UILabel TxtAllGame;


	#region VARIABLES
	private List<GooglePurchase> Purchases = new List<GooglePurchase>();

	private string[] ProductList = new string [] {
		AllGame,
		Stars1,
		Stars2,
		Stars3,
	};

	private static StoreManager storeManager = null;
	/// <summary>
	/// This flag is static, so it outlives StoreManager instances. It is set only after an
	/// inventory query succeeds, which also makes RestorePurchases usable.
	/// </summary>
	private static bool InAppSetup;

	private int tryCount;
	#endregion

	public void Setup()
	{
		storeManager = this;
		popUp = this.GetComponent<UIPopUp>();
		popUp.Setup(0f);

		// Setup only once
		if(InAppSetup)
		{
			return;
		}

		// If every retry failed, InAppSetup is still false, so the next Setup call initialises and
		// queries again.
		GoogleIAB.init(GoogleCode.Trim());

		GoogleIABManager.queryInventorySucceededEvent += GoogleQueryInventory;
		GoogleIABManager.queryInventoryFailedEvent += GoogleQueryFail;

		GoogleIAB.queryInventory(ProductList);
	}

	#region StoreManager
	private void GoogleQueryInventory(List<GooglePurchase> gPurchases, List<GoogleSkuInfo> gInfo)
	{
		// Killing last two events
		GoogleIABManager.queryInventorySucceededEvent -= GoogleQueryInventory;
		GoogleIABManager.queryInventoryFailedEvent -= GoogleQueryFail;

		foreach(GoogleSkuInfo item in gInfo)
		{
			// These are the store's formatted price strings, cached so SetInAppPrice can fill
			// labels later, including in runs where the query does not succeed.
			CryptoPlayerPrefs.SetString(item.productId + "-Price", item.price);
		}

		Debug.Log("GOOGLE QUERY SUCCESS!");
		Purchases = gPurchases;
		SetLabelPrices();

		InAppSetup = true;
		tryCount = 0;
	}

	private void GoogleQueryFail(string fail)
	{
		// Three retries follow the first failure, so there are at most four queries; only a
		// success resets tryCount.
		if(tryCount < 3)
		{
			tryCount++;
			GoogleIAB.queryInventory(ProductList);
			Debug.Log("Google Query try " + tryCount);
		}
		else
		{
			// Giving up unsubscribes both handlers, so later inventory events no longer reach this
			// component.
			GoogleIABManager.queryInventorySucceededEvent -= GoogleQueryInventory;
			GoogleIABManager.queryInventoryFailedEvent -= GoogleQueryFail;
			Debug.Log("GOOGLE QUERY FAIL: " + fail);
		}
	}
	#endregion

	public static void Show()
	{
		if(storeManager == null)
		{
			return;
		}

		storeManager.popUp.Show(0f);
	}

	public void OnShow()
	{
		storeManager.popUp.Show(0f);
	}

	void SetLabelPrices()
	{
		SetInAppPrice(TxtStars1, Stars1);
		SetInAppPrice(TxtStars2, Stars2);
		SetInAppPrice(TxtStars3, Stars3);
		SetInAppPrice(TxtAllGame, AllGame);
	}

	void OnEnable()
	{
		// Locks MouseUpdate while the store is open. OnDisable releases it and removes the same
		// four handlers, so each enable adds exactly one subscription.
		MouseUpdate.Locked = true;

		GoogleIABManager.purchaseFailedEvent += OnPurchaseFail;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumeProductSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumeProductFailed;

		SetLabelPrices();
	}

	void OnDisable()
	{
		MouseUpdate.Locked = false;

		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFail;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeProductSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeProductFailed;
	}

	public void RestorePurchases()
	{
		if(!InAppSetup)
		{
			return;
		}

		// Only the full-game product is re-granted from owned purchases, and star packs are
		// skipped. Each re-grant also shows the success popup.
		if(Purchases.Count > 0)
		{
			foreach(GooglePurchase item in Purchases)
			{
				switch(item.productId)
				{
					case AllGame:
						OnPurchaseSuccess(item.productId);
						break;
				}
			}
		}
	}

	#region PURCHASE
	public void PurchaseStars1()
	{
		UIParentalControl.Show(Stars1);
	}

	public void PurchaseStars2()
	{
		UIParentalControl.Show(Stars2);
	}

	public void PurchaseStars3()
	{
		UIParentalControl.Show(Stars3);
	}

	public void PurchaseAllGame()
	{
		UIParentalControl.Show(AllGame);
	}

	public static void PurchaseProduct(string id)
	{
		// A star pack whose flag is set is consumed first, and ConsumeProductSucceeded then buys
		// it again; any other id is bought directly.
		switch(id)
		{
			case Stars1:
				if(PurchasedStars1)
				{
					GoogleIAB.consumeProduct(id);
				}
				else
				{
					GoogleIAB.purchaseProduct(id);
				}
				break;
			case Stars2:
				if(PurchasedStars2)
				{
					GoogleIAB.consumeProduct(id);
				}
				else
				{
					GoogleIAB.purchaseProduct(id);
				}
				break;
			case Stars3:
				if(PurchasedStars3)
				{
					GoogleIAB.consumeProduct(id);
				}
				else
				{
					GoogleIAB.purchaseProduct(id);
				}
				break;
			default:
				GoogleIAB.purchaseProduct(id);
				break;
		}

		Loading.Show(true);
	}
	#endregion

	private void purchaseSucceededEvent(GooglePurchase transaction)
	{
		OnPurchaseSuccess(transaction.productId);
	}

	private void ConsumeProductSucceeded(GooglePurchase consumed)
	{
		// Other ids are ignored. Clearing the flag before the repeat purchase lets
		// OnPurchaseSuccess set it again, so buying the 500-coin pack twice goes consume, clear,
		// purchase, +500 coins, flag set.
		switch(consumed.productId)
		{
			case Stars1:
				PurchasedStars1 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
				break;
			case Stars2:
				PurchasedStars2 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
				break;
			case Stars3:
				PurchasedStars3 = false;
				GoogleIAB.purchaseProduct(consumed.productId);
				break;
		}
	}

	private void ConsumeProductFailed(string s)
	{
		OnPurchaseFail(s);
	}

	void OnPurchaseSuccess(string id)
	{
		// googleID holds the short tier name used in the analytics event. An unknown id leaves it
		// empty and grants nothing, but still shows success.
		string googleID = string.Empty;

		switch(id)
		{
			case Stars1:
				googleID = tierStars1;
				UserInfo.Coins += 200;
				PurchasedStars1 = true;
				EditionManager.ShowMoney(UserInfo.Coins);
				break;
			case Stars2:
				googleID = tierStars2;
				UserInfo.Coins += 500;
				PurchasedStars2 = true;
				EditionManager.ShowMoney(UserInfo.Coins);
				break;
			case Stars3:
				googleID = tierStars3;
				UserInfo.Coins += 1000;
				PurchasedStars3 = true;
				EditionManager.ShowMoney(UserInfo.Coins);
				break;
			case AllGame:
				googleID = tierAllGame;

				// Sets each pack key to 1 and removes its locked overlay through UnlockPack, then
				// marks every skate id as owned.
				string[] packs = new string[] {
					"PckMix",
					"PckAdventureTime",
					"PckBen10",
					"PckWorldOfGumball",
					"PckRegularShow"
				};

				foreach(string item in packs)
				{
					CryptoPlayerPrefs.SetInt(item, 1);
					UnlockPack(item);
				}

				for(int i = 0; i < SkatesManager.SkatesIDs.Count; i++)
				{
					CryptoPlayerPrefs.SetInt(SkatesManager.SkatesIDs[i], 1);
				}

				if(SkatesManager.SKM != null)
				{
					SkatesManager.SKM.UnlockTables();
				}
				
				CryptoPlayerPrefs.SetInt(googleID, 1);
				break;
		}
		
		GA.API.Design.NewEvent("Purchase:" + googleID);

		UIResponse.Show(UIResponse.Response.Success);
		Loading.Show(false);
	}

	void OnPurchaseFail(string error)
	{
		UIResponse.Show(UIResponse.Response.Fail);
		Loading.Show(false);
	}

	/// <summary>
	/// Does nothing when EditionManager has no instance. Otherwise it unlocks the matching skate
	/// tables, then finds the thumbnail whose name has the pack id as its second '-'-separated
	/// part, such as "Thumb-PckMix", and removes its "Spell" child.
	/// </summary>
	public static void UnlockPack(string item)
	{
		if(EditionManager.instance == null)
		{
			return;
		}

		Transform thumbs = EditionManager.instance.customizeObvanor.listSwipe.gameObject.transform;
		if(SkatesManager.SKM != null)
		{
			SkatesManager.SKM.UnlockTables(item);
		}

		foreach(Transform pack in thumbs)
		{
			string[] packName = pack.name.Split('-');

			if(packName[1].Equals(item))
			{
				if(pack.FindChild("Spell"))
				{
					Destroy(pack.FindChild("Spell").gameObject);
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// The three overloads differ only in label type, and each leaves the label's text unchanged
	/// when no price has been cached for the id.
	/// </summary>
	public static void SetInAppPrice(UILabel lbl, string id)
	{
		if(CryptoPlayerPrefs.HasKey(id + "-Price"))
		{
			lbl.text = CryptoPlayerPrefs.GetString(id + "-Price");
		}
	}

	public static void SetInAppPrice(TextMesh lbl, string id)
	{
		if(CryptoPlayerPrefs.HasKey(id + "-Price"))
		{
			lbl.text = CryptoPlayerPrefs.GetString(id + "-Price");
		}
	}

	public static void SetInAppPrice(UnityEngine.UI.Text lbl, string id)
	{
		if(CryptoPlayerPrefs.HasKey(id + "-Price"))
		{
			lbl.text = CryptoPlayerPrefs.GetString(id + "-Price");
		}
	}
}
