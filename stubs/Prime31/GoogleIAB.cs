// Stand-in of the mobile billing plug-in (Google in-app billing); the plug-in and the store service
// cannot be had here. It answers as a store with no payment would: billing is supported, the
// inventory query succeeds with no purchases, and every purchase fails. Answers arrive on the next
// frame, as the plug-in's do. Only a test's own call to SetPaymentsAcceptedForTests switches it to
// paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string orderId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	static bool paymentsAccepted;

	/// <summary>
	/// For tests only: no start, setting or example calls this.
	/// </summary>
	public static void SetPaymentsAcceptedForTests(bool accepted)
	{
		paymentsAccepted = accepted;
	}

	public static void init(string publicKey)
	{
		Debug.Log("Billing stand-in: init");
		GoogleIABManager.Answer(() => GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent));
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> skuInfo = new List<GoogleSkuInfo>();
		foreach (string sku in skus ?? new string[0])
			skuInfo.Add(new GoogleSkuInfo { productId = sku });

		GoogleIABManager.Answer(() => {
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), skuInfo);
		});
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("Billing stand-in: purchase " + sku + (paymentsAccepted ? " (paid)" : " (no payment)"));
		if (paymentsAccepted)
			GoogleIABManager.Answer(() => GoogleIABManager.Raise(GoogleIABManager.purchaseSucceededEvent, new GooglePurchase { productId = sku, orderId = "test-" + sku }));
		else
			GoogleIABManager.Answer(() => GoogleIABManager.Raise(GoogleIABManager.purchaseFailedEvent, "Payment was not completed."));
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.Answer(() => GoogleIABManager.Raise(GoogleIABManager.consumePurchaseSucceededEvent, new GooglePurchase { productId = sku }));
	}
}

/// <summary>
/// The plug-in's event object: it raises the billing events a frame after each call.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	static readonly List<Action> pending = new List<Action>();

	internal static void Answer(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
			pending.Clear();
		}
		pending.Add(answer);
	}

	internal static void Raise(Action evt)
	{
		if (evt != null) evt();
	}

	internal static void Raise<T>(Action<T> evt, T value)
	{
		if (evt != null) evt(value);
	}

	void Update()
	{
		List<Action> answers = new List<Action>(pending);
		pending.Clear();
		foreach (Action answer in answers)
			answer();
	}
}
