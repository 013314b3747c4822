/*
 * Redeems a typed coupon code: codes found in ServerData.coupon are granted locally and recorded
 * in UserData, and anything else goes to PlayFabManager, whose success or failure comes back
 * through EventManager listeners. A loading overlay is shown while that request is pending and is
 * hidden by either response handler.
 */
using UnityEngine;
using System;

public class PopupCoupon : APopup {
	public GameObject btn_close;
	public GameObject btn_ok;
	public UIInput input_name;
	public UILabel lb_display_name;

	public override void Open()
	{
		base.Open ();

		input_name.value = string.Empty;
	}

	private void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_ok).onClick = ClickOK;

		EventManager.AddListener<string>(PlayFabManager.RESPONSE_EVENT.RedeemCouponSuccess, RedeemCouponSuccess);
		EventManager.AddListener<string>(PlayFabManager.RESPONSE_EVENT.RedeemCouponFail, RedeemCouponFail);
	}

	private void RequestRedeemCoupon()
	{
		EventManager.Broadcast (LoadingUI.EVENT.SHOW);

		PlayFabManager.Instance.RequestRedeemCoupon (input_name.value);	
	}

	private void RedeemCouponSuccess(string productId)
	{
		EventManager.Broadcast (LoadingUI.EVENT.HIDE);

		ShopGemBase shopGem = null;

		// A product id that matches a shop gem SKU is broadcast as a purchase result instead of
		// being granted as gems.
		shopGem = CSVData.ShopGemList.Find ((ShopGemBase ShopGemBase) => {
			return ShopGemBase.GetSKU() == productId;
		});

		if(shopGem != null)
		{
			EventManager.Broadcast(Kiwi_Common.EVENT.PurchaseItemResult, shopGem.GetSKU());
		}else
		{
			if(productId.IndexOf("coupon") != -1)
			{
				// For an id such as "coupon500", Substring(6) leaves "500", which parses to 500
				// gems; a parsed value above 1000 grants nothing.
				string coupon = productId.Substring(6);

				int gem = 0;

				if(int.TryParse(coupon, out gem) == true)
				{
					// 1000개 이하일때까지만..
					if(gem <= 1000)
					{
						RewardCoupon(gem);
					}
				}
			}
		}
	}

	private void RedeemCouponFail(string error)
	{
		EventManager.Broadcast (LoadingUI.EVENT.HIDE);

		// Error "1016" gets its own notice text, and every other error shares the second one.
		if(error == "1016")
		{
			KiwiDefines.Popup (NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Coupon_NotFind1));
		}else
		{
			KiwiDefines.Popup (NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Coupon_NotFind2));
		}
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		ClosePopup ();
	}

	private void ClickOK(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		if(string.IsNullOrEmpty(input_name.value) == true)
		{
			return;
		}

		string coupon = input_name.value;

		CheckCoupon (coupon);
	}

	private void CheckCoupon(string coupon)
	{
		bool isFail = false;

		// Codes are compared upper-cased, so "abc" and "ABC" count as one coupon; a code already
		// used locally still falls through to the server request.
		if(UserData.Instance.use_coupon.Contains(coupon.ToUpper()) == true)
		{
			isFail = true;
		} else if(ServerData.coupon.ContainsKey(coupon.ToUpper()) == true)
		{
			// Recorded as used before the reward, so the same code is not granted locally a second
			// time.
			UserData.Instance.use_coupon.Add(coupon.ToUpper());

			RewardCoupon(ServerData.coupon[coupon.ToUpper()]);
		}else
		{
			isFail = true;
		}

		if(isFail == true)
		{
			RequestRedeemCoupon();
		}
	}

	private void RewardCoupon(int gem)
	{
		ClosePopup ();

		string msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Coupon);

		EventManager.Broadcast<PopupRewardItem.KIND, int, string> (LobbyManager.EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, gem, msg);
	}
}
