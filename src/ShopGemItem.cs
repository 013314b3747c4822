/*
 * Displays one shop entry, found in UserData's gem list by the inspector-set Id, and handles its
 * buy button. The entry's kind sets the layout: cash packs show gems and price, the like reward
 * shows gems and swaps to a completed button once claimed, and the banner entry shows its price
 * and swaps the same way. Buying broadcasts a purchase event for the cash and banner kinds. The
 * like kind opens an external page and broadcasts the purchase result itself. The display
 * refreshes on start, on enable and on the UPDATE_ITEM event.
 */
using UnityEngine;

public class ShopGemItem : MonoBehaviour {
	public enum EVENT {
		UPDATE_ITEM
	}
	
	public int Id;
	public UILabel lb_gem;
	public UILabel lb_cash;
    public GameObject btn_buy;
    public GameObject btn_complete;
    ShopGemBase item;

	// Use this for initialization
	void Start () {
		EventManager.AddListener(EVENT.UPDATE_ITEM, UpdateItem);

        if (btn_buy != null) {
            UIEventListener.Get(btn_buy).onClick = BuyItem;
        }
		
		UpdateItem();
	}

    void OnEnable() {
        UpdateItem();
    }

	void UpdateItem() {
        // An Id that is not in the list leaves item null, the labels unchanged and the buy button
        // without effect.
        item = UserData.Instance.shopGemList.Find(
                            delegate(ShopGemBase ShopGemBase) {
                                return ShopGemBase.ID == Id;
                            }
                        );

        if (item == null) {
            return;
        }

        UpdateItemKind();
	}

    void UpdateItemKind() {
        switch (item.kind) {
            case ShopGemBase.KIND.CASH:
                if (lb_gem != null) {
                    lb_gem.text = string.Format("x{0}", item.gem);
                }

                if (lb_cash != null) {
                    lb_cash.text = string.Format("{0}", item.cash);
                }

                break;
            // The buy and complete buttons swap on the saved flag, so the reward shows as done
            // once it is claimed.
            case ShopGemBase.KIND.FB_LIKE:
                if (lb_gem != null) {
                    lb_gem.text = string.Format("x{0}", item.gem);
                }

                if (lb_cash != null) {
                    lb_cash.text = string.Empty;
                }

                if (btn_buy != null) {
                    btn_buy.SetActive(!UserData.Instance.isFBLike);
                }
                if (btn_complete != null) {
                    btn_complete.SetActive(UserData.Instance.isFBLike);
                }
                break;
            case ShopGemBase.KIND.BANNER:
                if (lb_gem != null) {
                    lb_gem.text = string.Empty;
                }

                if (lb_cash != null) {
                    lb_cash.text = string.Format("{0}", item.cash);
                }

                if (btn_buy != null) {
                    btn_buy.SetActive(!UserData.Instance.isNoBanner);
                }
                if (btn_complete != null) {
                    btn_complete.SetActive(UserData.Instance.isNoBanner);
                }
                break;
        }
    }
	
	void BuyItem(GameObject go) {
        if (item == null) {
            return;
        }

        switch (item.kind) {
            case ShopGemBase.KIND.CASH:
                EventManager.Broadcast<string>(Kiwi_Common.EVENT.PurchaseItem, item.GetSKU());
                break;
            case ShopGemBase.KIND.FB_LIKE:
                Application.OpenURL("https://www.facebook.com/dalralia.games");
                // The result is broadcast right away, without waiting for anything from the opened
                // page.
                EventManager.Broadcast<string>(Kiwi_Common.EVENT.PurchaseItemResult, item.GetSKU());
                break;
            case ShopGemBase.KIND.BANNER:
                EventManager.Broadcast<string>(Kiwi_Common.EVENT.PurchaseItem, item.GetSKU());
                break;
        }
	}
}
