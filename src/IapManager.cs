/*
 * Singleton wrapping Google in-app billing: Awake subscribes to billing events and calls init with
 * publicKey. Billing support triggers an inventory query, and a successful query makes the store
 * available. PurchaseProduct stores a callback and starts a purchase; a successful purchase is
 * then consumed, and only a successful consume runs the callback. Each failure ends the
 * in-progress sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class IapManager : MonoBehaviour
{
	public static IapManager Instance { get; private set; }
	public static bool StoreIsAvailable { get; private set; }
	
	public string publicKey;
	public string[] productSkus;
	
	private bool purchaseInProgress;
	private System.Action successCallback;
	
	private void Awake()
	{
		// A second instance destroys its whole GameObject, so the billing events are only
		// subscribed by the first one.
		if (Instance)
		{
			Debug.LogError("Programmer: Duplicate singleton of type " + GetType().Name + ".");
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			Initialize();
		}
	}
	
	
	private void Initialize ()
	{
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
		
		GoogleIAB.init (publicKey);
	}
	
	public void PurchaseProduct (string productSku, System.Action successCallback)
	{
		// Only one purchase runs at a time; a second request is dropped rather than queued, and
		// its callback is never stored.
		if (purchaseInProgress)
		{
			Debug.Log ("Attempted to make a purchase when one was already in-progress.");
			return;
		}
		
		// StoreIsAvailable turns true only after a successful inventory query, so purchases are
		// refused until then.
		if (!StoreIsAvailable)
		{
			StoreMenu.Instance.ShowPopup("The store is unavailable. Check your Internet connection and try again.");
			return;
		}
		
		this.successCallback = successCallback;
		
		StartPurchaseSequence();
		GoogleIAB.purchaseProduct(productSku);
	}
	
	void OnBillingSupported()
	{
		Debug.Log ("Billing supported");
		GoogleIAB.queryInventory(productSkus);
	}

	void OnBillingNotSupported(string message)
	{
		Debug.Log ("Billing not supported. Message: " + message);
	}

	void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfo)
	{
		Debug.Log ("Query inventory succeeded, " + skuInfo.Count + " skus found.");
		StoreIsAvailable = true;
	}

	void OnQueryInventoryFailed(string message)
	{
		Debug.Log ("Query inventory failed with message: " + message);
	}

	void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		// Each purchase is consumed right away, and the in-progress sequence stays open until the
		// consume result arrives.
		GoogleIAB.consumeProduct (purchase.productId);
	}

	void OnPurchaseFailed(string message)
	{
		StoreMenu.Instance.ShowPopup("Oops, the purchase failed! Check your Internet connection and try again.");
		
		EndPurchaseSequence();
	}

	void OnConsumeSucceeded(GooglePurchase purchase)
	{
		StoreMenu.Instance.ShowPopup("Purchase succeeded.\nThank you!");
		
		EndPurchaseSequence();
		successCallback();
	}

	void OnConsumeFailed(string message)
	{
		Debug.Log ("Consume product failed with message: " + message);
		
		// A failed consume ends the sequence without running the stored callback.
		EndPurchaseSequence();
	}
	
	void StartPurchaseSequence()
	{
		StoreMenu.Instance.ShowPurchasingMessage(true);
		
		purchaseInProgress = true;
	}
	
	void EndPurchaseSequence()
	{
		StoreMenu.Instance.ShowPurchasingMessage(false);
		
		purchaseInProgress = false;
	}
}
