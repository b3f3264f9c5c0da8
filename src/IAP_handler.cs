/*
 * Wraps in-app purchasing for the Amazon and Google Play builds behind one static API with a
 * single purchase slot. initialize builds the store product ids, subscribes the static handlers to
 * that store's events and starts a price or inventory query, and those callbacks mark the store
 * available and copy prices into globals.iap_data. purchase_product moves purchase_result from
 * none to waiting, and store callbacks later set success, failed or cancelled. Callers read
 * purchase_result and item_purchased, then must call reset_purchase_result before another purchase
 * is accepted.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAP_handler {
    
	public static bool testing_IAP = false;
	
	private static string _item_purchased = string.Empty;
	
	/// <summary>
	/// In the editor or with testing_IAP set this reports true whatever the store said.
	/// </summary>
	public static bool available { get { 
		if(Application.isEditor || testing_IAP) { return true; }
		return _available; 
	} }
	
	public static string item_purchased { get { return _item_purchased; } }
	public static purchase_result_enum purchase_result { get { return _purchase_result; } }
	
   	private static purchase_result_enum _purchase_result = purchase_result_enum.none;
	private static bool _initialized = false;
	private static bool _available = false;
	private static string[] product_ids;
	
    
	
    public static void purchase_product(string product_id) {
		// Only one purchase runs at a time: any result other than none, including waiting, turns
		// further calls into no-ops until reset_purchase_result.
		if(_purchase_result != purchase_result_enum.none) { return; }
		
		// The test path succeeds at once without contacting a store and leaves item_purchased
		// unchanged.
		if(Application.isEditor || testing_IAP) { 
			_purchase_result = purchase_result_enum.success; 
			return;
		}
		
		if(!available) { 
			Debug.Log("purchasing unavailable");
			_purchase_result = purchase_result_enum.failed;
			return;
		}
		
		_purchase_result = purchase_result_enum.waiting;
		
		switch(globals.platform) {
			case(platform_enum.android_amazon):
				// Store ids are the bundle id, a dot and the product id, matching the ids built in
				// initialize; bundle id b and product gems give b.gems.
				AmazonIAP.initiatePurchaseRequest(globals.bundle_id + "." + product_id);
				break;
			case(platform_enum.android_play):
				GoogleIAB.purchaseProduct(globals.bundle_id + "." + product_id);
				break;
		}
    }
	
	#region Amazon IAP Events	
	
	private static void amazon_data_request_failed() {
		Debug.Log("amazon IAP data request failed.");
	}
	
	private static void amazon_data_request_response(List<string> unavailableSkus, List<AmazonItem> availableItems) {
		_available = true;
		foreach(AmazonItem item in availableItems) {
			// Prices are matched by position: product_ids[ii] was built from iap_data[ii], so only
			// the first iap_data.Count ids can take a price and the trailing continues id never
			// does.
			for(int ii = 0; ii < globals.iap_data.Count; ii++) {
				if(product_ids[ii] == item.sku) {
					globals.iap_data[ii].price = item.price;
				}
			}
		}

	}
	
	private static void amazon_purchase_successful(AmazonReceipt receipt) {
		_item_purchased = receipt.sku;
		_purchase_result = purchase_result_enum.success;
		
	}	
	#endregion
	
	#region Google Play Events
	
	private static void play_billing_supported() {
		GoogleIAB.queryInventory(product_ids);
	}

	private static void play_billing_not_supported(string error) {
		Debug.Log("play billing not supported\n" + error);
		_available = false;
	}
	
	private static void play_inventory_query(List<GooglePurchase> item, List<GoogleSkuInfo> sku) {
		_available = true;
		
		// Only the first unconsumed purchase reported is resolved in-game and then consumed.
		if(item.Count > 0) {
			_item_purchased = item[0].productId;
			Debug.Log("unconsumed item found: " + _item_purchased);
			globals.resolve_unconsumed_purchase(_item_purchased);
			consume_product();
		}
		foreach(GoogleSkuInfo info in sku) {
			for(int ii = 0; ii < globals.iap_data.Count; ii++) {
				if(product_ids[ii] == info.productId) {
					globals.iap_data[ii].price = info.price;
				}
			}
		}
	}

	private static void play_inventory_query_failed(string error) {
		Debug.Log("play inventory query failed\n" + error);
		_available = false;
	}
	
	private static void play_purchase_successful(GooglePurchase purchase) {
		_item_purchased = purchase.productId;
		_purchase_result = purchase_result_enum.success;
	}
	
	public static void consume_product() {
		GoogleIAB.consumeProduct(item_purchased);
	}
	
	#endregion	
	
	public static void purchase_failed(string error) {
		_purchase_result = purchase_result_enum.failed;
	}
	
	public static void purchase_cancelled(string error) {
		_purchase_result = purchase_result_enum.cancelled;
	}
	
	
	public static void initialize() {
		// The guard keeps the handlers from being subscribed twice, which would run each callback
		// twice per event.
		if(_initialized) { return; }
		_initialized = true;
		
		// One extra slot holds the continues id, so the store query covers every iap_data product
		// plus that one.
		product_ids = new string[globals.iap_data.Count + 1];
		for(int ii = 0; ii < globals.iap_data.Count; ii++) {
			product_ids[ii] = globals.bundle_id + "." + globals.iap_data[ii].product_id;
		}
		product_ids[globals.iap_data.Count] = globals.bundle_id + ".continues";
		
		switch(globals.platform) {
			case(platform_enum.android_amazon):
				AmazonIAPManager.purchaseSuccessfulEvent += amazon_purchase_successful;
				AmazonIAPManager.purchaseFailedEvent += purchase_failed;
				AmazonIAPManager.itemDataRequestFailedEvent += amazon_data_request_failed;
				AmazonIAPManager.itemDataRequestFinishedEvent += amazon_data_request_response;
		
				AmazonIAP.initiateItemDataRequest(product_ids);
				break;
			case(platform_enum.android_play):
				GoogleIABManager.purchaseSucceededEvent += play_purchase_successful;
				GoogleIABManager.purchaseFailedEvent += purchase_failed;
				GoogleIABManager.billingSupportedEvent += play_billing_supported;
				GoogleIABManager.billingNotSupportedEvent += play_billing_not_supported;
				GoogleIABManager.queryInventorySucceededEvent += play_inventory_query;
				GoogleIABManager.queryInventoryFailedEvent += play_inventory_query_failed;

				// The Play flow continues in callbacks: billing supported triggers the inventory
				// query, whose result sets availability and prices.
				GoogleIAB.init(globals.google_play_public_key);
				break;
		}
		
		
	}
	
	public static void reset_purchase_result() {
		_purchase_result = purchase_result_enum.none;
		_item_purchased = string.Empty;
	}
	
	public static void quit() {
		if(globals.platform == platform_enum.android_play) {
			GoogleIAB.unbindService();
		}
	}

}
