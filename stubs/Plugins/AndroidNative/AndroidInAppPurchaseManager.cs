// Stand-in for the Android native plug-in's Google Play billing (AndroidInAppPurchaseManager, AndroidInventory,
// BillingResult, GooglePurchaseTemplate, GoogleProductTemplate). Answers on the next frame. The store lists no
// products, so a SKU asked for has no price. A purchase is cancelled by the user (unpaid) unless a test called
// PayNextPurchase(key); the test-only AddOwnedPurchase(sku, key) puts an owned, unconsumed purchase in
// the inventory. Both sign the purchase JSON with SHA1withRSA by the given private key.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string LocalizedPrice;
}

public class GooglePurchaseTemplate
{
	public string orderId;
	public string SKU;
	public string token;
	public string OriginalJson;
	public string Signature;
}

public class BillingResult
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	public int Response;
	public GooglePurchaseTemplate Purchase;

	public BillingResult(int response, GooglePurchaseTemplate purchase = null)
	{
		Response = response;
		Purchase = purchase;
	}

	public bool IsSuccess { get { return Response == BILLING_RESPONSE_RESULT_OK; } }
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases;

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return Products.Find(p => p.SKU == SKU) ?? new GoogleProductTemplate { SKU = SKU };
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;

	public static AndroidInAppPurchaseManager Client { get { return Instance; } }

	public bool IsConnected { get; private set; }
	public bool IsInventoryLoaded { get; private set; }
	public AndroidInventory Inventory { get; private set; }

	private List<GooglePurchaseTemplate> owned = new List<GooglePurchaseTemplate>();
	private RSA payKey = null;

	// Test-only: the next Purchase succeeds, signed by this private key.
	public static void PayNextPurchase(RSA privateKey)
	{
		Client.payKey = privateKey;
	}

	// Test-only: an owned, unconsumed purchase of this SKU, signed by this private key, is in the inventory.
	public static GooglePurchaseTemplate AddOwnedPurchase(string SKU, RSA privateKey)
	{
		GooglePurchaseTemplate purchase = MakePurchase(SKU, string.Empty, privateKey);
		Client.owned.Add(purchase);
		return purchase;
	}

	private static GooglePurchaseTemplate MakePurchase(string SKU, string payload, RSA key)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.orderId = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 16);
		purchase.SKU = SKU;
		purchase.token = Guid.NewGuid().ToString("N");
		purchase.OriginalJson = JsonConvert.SerializeObject(new { orderId = purchase.orderId, productId = SKU, purchaseToken = purchase.token, developerPayload = payload });
		byte[] signature = key.SignData(Encoding.UTF8.GetBytes(purchase.OriginalJson), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		purchase.Signature = Convert.ToBase64String(signature);
		return purchase;
	}

	private static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		foreach (Action<BillingResult> h in PluginHandlers.Alive(handlers))
			h(result);
	}

	public void Connect()
	{
		Engine.Post(() =>
		{
			IsConnected = true;
			Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK));
		});
	}

	public void RetrieveProducDetails()
	{
		Engine.Post(() =>
		{
			if (Inventory == null)
				Inventory = new AndroidInventory { Purchases = owned };
			IsInventoryLoaded = true;
			Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK));
		});
	}

	public void Purchase(string SKU, string developerPayload)
	{
		RSA key = payKey;
		payKey = null;
		Engine.Post(() =>
		{
			if (key == null)
			{
				Debug.Log("Purchase cancelled " + SKU);
				Raise(ActionProductPurchased, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED));
				return;
			}
			GooglePurchaseTemplate purchase = MakePurchase(SKU, developerPayload, key);
			owned.Add(purchase);
			Debug.Log("Purchase paid " + SKU + " " + purchase.orderId);
			Raise(ActionProductPurchased, new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, purchase));
		});
	}

	public void Consume(string SKU)
	{
		GooglePurchaseTemplate purchase = owned.Find(p => p.SKU == SKU);
		if (purchase != null)
			owned.Remove(purchase);
		Debug.Log("Purchase consumed " + SKU);
	}
}
