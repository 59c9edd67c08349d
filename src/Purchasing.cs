using Unibill;
using System.Collections.Generic;
using System;
using UnityEngine;
using Unibill.Impl;

/// <summary>
/// Purchases are done via this api
/// </summary>
public static class Purchasing 
{
	public static Dictionary<string, PurchasableItem> productRegister = new Dictionary<string, PurchasableItem>();
	static Action<bool> initialisationCallBack;
	static Action<bool> purchaseCallBack;
	static string PurchaseSource = string.Empty;
	/// <summary>
	/// boolean for disabling purchasing if weer having issues
	/// </summary>
	public static bool Initialised {get; private set;}
	
	/// <summary>
	/// Initialisation requests a list of products from the store
	/// </summary>
	public static void Init(System.Action<bool> callback)
	{
		initialisationCallBack = callback;
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCancelled += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;

		Debug.Log("Requesting products");
		Unibiller.Initialise(null);
	}

	static void onPurchased(PurchaseEvent obj)
	{
		Debug.Log("Purchase returned for " + obj.PurchasedItem.Id);
		if(purchaseCallBack != null)
		{
			purchaseCallBack(true);
			purchaseCallBack = null;

			UnibillReceipt receiptObj;
			bool correctFormat = ParseGoogleReceipt(obj.Receipt, out receiptObj);

			Debug.Log("correctFormat: "+correctFormat);
			BitAnalytics.Analytics.Transaction(obj.PurchasedItem.isoCurrencySymbol, 1, "Hammer", obj.PurchasedItem.Id, PurchaseSource, receiptObj.json, receiptObj.signature);
		}
		else
		{
			if(HammerList.Instance)
			{
				HammerList.Instance.RestoreProduct(obj.PurchasedItem.Id);
			}
			else
				Debug.Log("Tried to restore product but Hammer.instance wasn't loaded");
		}
	}

	struct UnibillReceipt
	{
		public string json;
		public string developerPayload;
		public string signature;
	}
	static bool ParseGoogleReceipt(string receipt, out UnibillReceipt receiptObj)
	{
		try
		{
			receiptObj = FileIO.Deserialize<UnibillReceipt>(receipt);
			return true;
		}
		catch
		{
			receiptObj = new UnibillReceipt();
			return false;
		}
	}

	static void onBillerReady(UnibillState state)
	{
		Debug.Log("Biller state: " + state);
		productRegister = new Dictionary<string, PurchasableItem>();
		if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS)
		{
			Initialised = true;
			foreach (var purchasableItem in Unibiller.AllPurchasableItems)
			{
				Debug.Log("Received product " + purchasableItem.Id + "  with price " + purchasableItem.localizedPriceString);
				productRegister.Add(purchasableItem.Id, purchasableItem);
			}
		}

		initialisationCallBack(Initialised);
		initialisationCallBack = null;
	}
	
	/// <summary>
	/// Purchase the specified productId, callback will return bool isSuccess and purchaseSource will be tracked by the instalytics
	/// </summary>
	public static void Purchase(string productId, System.Action<bool> callback, string purchaseSource = "")
	{
		PurchaseSource = purchaseSource;
		purchaseCallBack = callback;
		Debug.Log("trying to purchase: "+productId);
		Unibiller.initiatePurchase(productId);
	}

	/// <summary>
	/// Used for ios IAP restore, android restores on init
	/// </summary>
	public static void Restore()
	{
		Debug.Log("trying to Restore products: ");
		Unibiller.restoreTransactions();
	}
	
	/// <summary>
	/// Returns currency code from products
	/// </summary>
	public static string GetCurrencyCode()
	{
		var products = Unibiller.AllPurchasableItems;
		
		if(products != null)
			if(products.Length > 0)
				return products[0].isoCurrencySymbol;

		//if none found, return empty
		return string.Empty;
	}

	/// <summary>
	/// checks each currency, if the purchases count is greater than 0, add it to the list of purchased ids
	/// </summary>
	public static List<string> DurablePurchases()
	{
		var purchases = Unibiller.AllNonConsumablePurchasableItems;
		List<string> purchasedIds = new List<string>();
		
		for(int i = 0; i < purchases.Length; i++)
		{
			int purchaseCount = Unibiller.GetPurchaseCount(purchases[i]);
			
			Debug.Log(String.Format("Product {0} has been purchases {1} times", purchases[i].Id, purchaseCount));
			if(purchaseCount > 0)
				purchasedIds.Add(purchases[i].Id);
		}
		
		return purchasedIds;
	}
		
	static void onFailed(PurchasableItem purchasableItem)
	{
		if (purchasableItem == null)
		{
			return;
		}

		Debug.Log(String.Format("Purchasing {0} Failed - Reason: {1}", purchasableItem.Id,
		                                   purchasableItem.AvailableToPurchase));
		if (purchaseCallBack != null)
			purchaseCallBack(false);
		purchaseCallBack = null;

	}
}
