/*
 * Drives Google Play billing through AndroidInAppPurchaseManager in response to EventManager
 * events. It connects, then loads product details, then broadcasts InAppInventoryLoaded. Each step
 * subscribes a handler to a manager event and removes it inside that handler, so the chain moves
 * forward once per call. Purchases, restores and items already in the inventory all end in
 * ConsumePurchaseItem. That method sends the receipt to PlayFab and checks the signature locally.
 * It then broadcasts PurchaseItemResult at most once per signature and consumes the item.
 */
using UnityEngine;

public class KiwiAOS_Purchase : MonoBehaviour
{
	//--------------------------------------
	// GET / SET
	//--------------------------------------

	public static bool IsConnected { get { return AndroidInAppPurchaseManager.Client.IsConnected; } }

	public static bool IsInventoryLoaded { get { return AndroidInAppPurchaseManager.Client.IsInventoryLoaded; } }

	//--------------------------------------
	// Unity Event
	//--------------------------------------

	void Start()
	{
		// listener
		EventManager.AddListener<string>(Kiwi_Common.EVENT.PurchaseItem, PurchaseItem);
		EventManager.AddListener(Kiwi_Common.EVENT.RestoreItem, RestoreItem);
		EventManager.AddListener(Kiwi_Common.EVENT.InAppConnect, Connect);

		// 커넥트
		Connect();
	}

	void Connect()
	{
		// Subscribes before calling Connect so the handler is in place when setup finishes.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += ActionBillingSetupFinished;
		AndroidInAppPurchaseManager.Client.Connect();
	}

	void ActionBillingSetupFinished(BillingResult result)
	{		
		// Unsubscribing first makes this a one-shot handler; product details are fetched whether
		// or not setup succeeded, because the result is not checked.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= ActionBillingSetupFinished;
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += ResponseProductDetails;
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
	}
	
	// 상품 모두 가져오기
	void ResponseProductDetails(BillingResult result)
	{		
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= ResponseProductDetails;
		// Listeners only learn success or failure; the loaded items are read through
		// Client.Inventory.
		EventManager.Broadcast(Kiwi_Common.EVENT.InAppInventoryLoaded, result.IsSuccess);
	}

	//--------------------------------------
	// PUBLIC METHOD
	//--------------------------------------
	void RestoreItem()
	{		
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		// A restore reuses the product-details retrieval and then reads the owned purchases from
		// Inventory in the response.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += ResponseRestoreItem;
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
	}

	void ResponseRestoreItem(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= ResponseRestoreItem;
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);

		if (result == null)
			return;

		// Only the first purchase in the inventory is passed on per restore.
		if (result.IsSuccess && AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count > 0)
			ConsumePurchaseItem(AndroidInAppPurchaseManager.Client.Inventory.Purchases[0]);
	}

	void PurchaseItem(string SKU)
	{		
		// If the inventory already holds a purchase with this SKU, that purchase is consumed
		// instead of starting a new purchase flow.
		GooglePurchaseTemplate purchase = GetNeedConsumeItem(SKU);
		if ( purchase == null )
		{
			EventManager.Broadcast(LoadingUI.EVENT.SHOW);
			AndroidInAppPurchaseManager.ActionProductPurchased += ActionProductPurchased;
			AndroidInAppPurchaseManager.Client.Purchase(SKU, "nextdoors");
		}
		else
		{
			ConsumePurchaseItem(purchase);
		}
	}

	GooglePurchaseTemplate GetNeedConsumeItem(string SKU)
	{
		// Returns null when no inventory is loaded or no purchase matches, since List.Find returns
		// null for a missing reference-type item.
		if ( AndroidInAppPurchaseManager.Client.Inventory != null )
		{
			GooglePurchaseTemplate purchase = AndroidInAppPurchaseManager.Client.Inventory.Purchases.Find(delegate (GooglePurchaseTemplate p) {
				return p.SKU == SKU;
			});

			return purchase;
		}

		return null;
	}

	void ActionProductPurchased(BillingResult result)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		// The loading UI is hidden and the handler removed before the null checks, so a failed or
		// empty result still ends the flow.
		AndroidInAppPurchaseManager.ActionProductPurchased -= ActionProductPurchased;

		if (result == null)
			return;
		
		if (result.Purchase == null)
			return;
		
		if (result.IsSuccess)
		{
			ConsumePurchaseItem(result.Purchase);
		}
	}

	public void ConsumePurchaseItem(GooglePurchaseTemplate purchase)
	{
		// The receipt goes to PlayFab independently of the local check below; PlayFab's outcome
		// does not affect this method.
		PlayFabManager.Instance.RequestValidateGooglePlayPurchase(purchase.OriginalJson, purchase.Signature);

		GoogleSignatureVerify sign = new GoogleSignatureVerify( AndroidNativeSettings.Instance.base64EncodedPublicKey );
		if (sign.Verify(purchase.OriginalJson, purchase.Signature)) {
			// The signature is stored as an ObscuredPrefs key after the first grant, so a purchase
			// seen again, e.g. through a restore, shows the already-purchased popup instead of a
			// second PurchaseItemResult.
			if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(purchase.Signature))
				KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.GetLocalization(KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_Purchase_Already)));
			else
			{
				EventManager.Broadcast(Kiwi_Common.EVENT.PurchaseItemResult, purchase.SKU );
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(purchase.Signature, "ok");
			}
			// The item is consumed for both new and repeated signatures, but only when
			// verification passes.
			AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
		}
	}
}
