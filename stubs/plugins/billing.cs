// Billing stand-ins (Google Play billing and Amazon in-app purchasing plug-ins). Not rebuilt: they
// answer at once through the plug-ins' events. Billing is supported and an item query answers with
// the products asked for and no owned purchase, but a purchase answers unpaid through the failed
// event. Only a test's own call, pay_next_purchase(), makes the next purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void billing_supported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void inventory(List<GooglePurchase> owned, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned, skus); }
	internal static void purchase_succeeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void purchase_failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	/// <summary>Host: drops every handler, as a fresh process has none.</summary>
	public static void reset()
	{
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
	}
}

public static class GoogleIAB
{
	/// <summary>Prices the store would give, by product id, as the host sets them.</summary>
	public static Dictionary<string, string> prices = new Dictionary<string, string>();
	public static string key;
	public static List<string> purchases_asked = new List<string>();
	public static List<string> consumed = new List<string>();
	static bool _pay_next;

	/// <summary>A test's own call: the next purchase is paid, with the product asked for.</summary>
	public static void pay_next_purchase() { _pay_next = true; }

	public static void init(string public_key)
	{
		key = public_key;
		GoogleIABManager.billing_supported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> info = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			string price;
			if (prices.TryGetValue(sku, out price))
				info.Add(new GoogleSkuInfo { productId = sku, price = price });
		}
		GoogleIABManager.inventory(new List<GooglePurchase>(), info);
	}

	public static void purchaseProduct(string sku)
	{
		purchases_asked.Add(sku);
		bool paid = _pay_next;
		_pay_next = false;
		if (paid)
			GoogleIABManager.purchase_succeeded(new GooglePurchase { productId = sku });
		else
			GoogleIABManager.purchase_failed("unpaid");
	}

	public static void consumeProduct(string sku) { consumed.Add(sku); }
	public static void unbindService() { }

	public static void reset()
	{
		GoogleIABManager.reset();
		prices.Clear();
		purchases_asked.Clear();
		consumed.Clear();
		key = null;
		_pay_next = false;
	}
}

public class AmazonItem
{
	public string sku;
	public string price;
}

public class AmazonReceipt
{
	public string sku;
}

/// <summary>The plug-in's receiver object; its events carry the store's answers.</summary>
public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;

	internal static void item_data(List<string> unavailable, List<AmazonItem> items) { if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(unavailable, items); }
	internal static void purchase_successful(AmazonReceipt r) { if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(r); }
	internal static void purchase_failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	public static void reset()
	{
		purchaseSuccessfulEvent = null;
		purchaseFailedEvent = null;
		itemDataRequestFailedEvent = null;
		itemDataRequestFinishedEvent = null;
	}
}

public static class AmazonIAP
{
	public static Dictionary<string, string> prices = new Dictionary<string, string>();
	public static List<string> purchases_asked = new List<string>();
	static bool _pay_next;

	/// <summary>A test's own call: the next purchase is paid, with the product asked for.</summary>
	public static void pay_next_purchase() { _pay_next = true; }

	public static void initiateItemDataRequest(string[] skus)
	{
		List<AmazonItem> items = new List<AmazonItem>();
		List<string> unavailable = new List<string>();
		foreach (string sku in skus)
		{
			string price;
			if (prices.TryGetValue(sku, out price))
				items.Add(new AmazonItem { sku = sku, price = price });
			else
				unavailable.Add(sku);
		}
		AmazonIAPManager.item_data(unavailable, items);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		purchases_asked.Add(sku);
		bool paid = _pay_next;
		_pay_next = false;
		if (paid)
			AmazonIAPManager.purchase_successful(new AmazonReceipt { sku = sku });
		else
			AmazonIAPManager.purchase_failed("unpaid");
	}

	public static void reset()
	{
		AmazonIAPManager.reset();
		prices.Clear();
		purchases_asked.Clear();
		_pay_next = false;
	}
}
