/*
 * Shows one gem-priced shop entry, found by Id in UserData.Instance.shopItemList, and sells it
 * from its buy button. UpdateItem caches the entry and fills the labels. BuyItem spends gems, or
 * offers the gem shop when the player is short. GetItem adds the bought quantity to the matching
 * UserData counter, broadcasts ItemUI.EVENT.BUY and saves.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 아이템샵 아이템 (젬으로 구매)
public class ShopItemItem : MonoBehaviour {

	public int Id;
	public UILabel lb_gem;
	public UILabel lb_item;
	public GameObject btn_buy;

	ShopItemBase item;

	void Start () {
		UIEventListener.Get(btn_buy).onClick = BuyItem;
		UpdateItem ();
	}

	void UpdateItem(){
		// Only Start calls this, so the cached entry reflects the list at that moment; an unknown
		// Id leaves item null and the labels untouched.
		item = UserData.Instance.shopItemList.Find (ShopItemBase => ShopItemBase.ID == Id);

        if (item == null)
            return;
		
		lb_gem.text = string.Format("{0}", item.gem);
		lb_item.text = string.Format("x{0}",item.item);
	}

	void BuyItem(GameObject go){
		
		if (item == null)
			return;
		
		// An equal balance is enough: with 50 gems and a price of 50 the purchase goes through and
		// leaves 0.
		if (item.gem <= UserData.Instance.gem) { // 젬 충분

            UserData.Instance.gem -= item.gem;
            KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Gem);
			// Lets StarGemUI redraw the gem counter after the deduction.
			EventManager.Broadcast (StarGemUI.EVENT.UPDATE);
			GetItem ();
		} else {
			EventManager.Broadcast (StarGemUI.EVENT.PUNCH_GEM);
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Cancel);
            // Answering yes opens the gem shop through GoGemShop.
            KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat (KiwiDefines.CSV.Game_Popup_WantGem)).YesFunction = GoGemShop;
		}
	}

	void GoGemShop(object obj = null){
		EventManager.Broadcast (LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP_GEM);
	}

	void GetItem(){
		
		if (item == null)
			return;

		switch(item.kind){
        case ShopItemBase.KIND.Auto: UserData.Instance.item_auto += item.item; break;
        case ShopItemBase.KIND.GemX5: UserData.Instance.item_x5 += item.item; break;
        case ShopItemBase.KIND.Speed10x: UserData.Instance.item_10x += item.item; break;
        case ShopItemBase.KIND.Booster: UserData.Instance.item_booster += item.item; break;
		}
		EventManager.Broadcast<ShopItemBase.KIND>(ItemUI.EVENT.BUY,item.kind);
		UserData.Instance.Save ("Shop Item Buy", true);
	}
}
