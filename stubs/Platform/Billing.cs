// Stand-in for the Prime31 Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo) and for BlackBerryIAP's ErrorEventArgs. It answers unpaid: a purchase or a consume
// fails, the inventory lists the asked products with no purchases. The replies come on a later frame,
// through the manager object, as the plugin's messages do. The events are public static delegate
// fields: nothing here raises a success, only test code may.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price = "";
}

namespace BlackBerryIAP
{
	// Named only by leftover failure handlers; nothing raises it.
	public class ErrorEventArgs : EventArgs
	{
		public string ErrorText;
	}
}

public static class GoogleIAB
{
	public static void init(string publicKey) { Debug.Log("GoogleIAB.init"); }

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory " + string.Join(", ", skus));
		List<GoogleSkuInfo> infos = skus.Select(s => new GoogleSkuInfo { productId = s }).ToList();
		GoogleIABManager.Later(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), infos));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		GoogleIABManager.Later(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Billing unavailable: " + sku + " was not bought"));
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct " + sku);
		GoogleIABManager.Later(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Billing unavailable: " + sku + " is not owned"));
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	readonly List<KeyValuePair<int, Action>> replies = new List<KeyValuePair<int, Action>>();

	internal static void Later(Action reply)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		instance.replies.Add(new KeyValuePair<int, Action>(Time.frameCount, reply));
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = replies.Where(r => r.Key < Time.frameCount).ToList();
		replies.RemoveAll(due.Contains);
		foreach (KeyValuePair<int, Action> r in due) r.Value();
	}
}
