/*
 * Detail panel for the artifact item given to SetUI. It shows the icon, price, currency icon,
 * grade icons and a localized description, and toggles the sale, equip and non-equip groups by
 * ownership. Buying deducts gems or stars, then OnBuy adds a level 1 ArtifactData to the user's
 * list, saves, refreshes the item and broadcasts updates plus a reward popup. Equip and unequip
 * flip isEquip on the owned record and save. SetUI must run before any button handler, because
 * UpdateButton reads item directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactSubUI : MonoBehaviour {
	public GameObject goSale;
	public GameObject goEquip;
	public GameObject goNonEquip;
	
	public UISprite icon_artifact;
	public UISprite icon_price_kind;
	public UILabel lb_description;
	public UILabel lb_price;
    public GameObject btn_buy;
    public GameObject btn_equip;
	public GameObject btn_nonequip;

	public List<GameObject> grade_icons;

	private ArtifactItem item;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(btn_buy).onClick = ClickBuy;
		UIEventListener.Get(btn_equip).onClick = ClickEquip;
		UIEventListener.Get(btn_nonequip).onClick = ClickNonEquip;

		// Re-runs OnLocalize when the language changes; it returns early until an item has been
		// set.
		EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);
	}

    private void ClickBuy(GameObject go) {
		if(item==null)
			return;

		// The artifact is already owned, so there is nothing to buy.
		if(item.data != null)
			return;

		if(item.base_data.GetPriceKind()==ArtifactBase.PRICE_KIND.GEM) {
			if( UserData.Instance.gem >= item.base_data.Price ) {
				// Price is cast to int for the gem balance; the star branch subtracts it without a
				// cast.
				UserData.Instance.gem -= (int)item.base_data.Price;
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
               OnBuy();
			} else {
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
				EventManager.Broadcast(StarGemUI.EVENT.PUNCH_GEM);

                // With too few gems, a yes/no popup offers to open the gem shop through GoGemShop.
                NoticeInfo getPopup = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Popup_WantGem));
                getPopup.YesFunction = GoGemShop;
			}
		} else {
            if( UserData.Instance.star >= item.base_data.Price ) {
				UserData.Instance.star -= item.base_data.Price;
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.UseGem);
                OnBuy();
			} else {
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
				EventManager.Broadcast(StarGemUI.EVENT.PUNCH_STAR);
                // With too few stars, only a short notice appears, with no link to a shop.
                EventManager.Broadcast<string>(LobbyManager.EVENT.POPUP_FAST_NOTICE, KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Popup_WantStar));
			}
		}

		// Runs after both success and failure, so the currency display always refreshes.
		EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
    }

	private void GoGemShop(object obj=null) {
        EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP_GEM);
	}

	private void ClickEquip(GameObject go) {
		if(item==null)
			return;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Artifact);

        // Reads item.data directly; UpdateButton shows this button only when data is non-null.
        item.data.isEquip = true;
        item.UpdateUI();

        UserData.Instance.Save("EquipArtifact", true);

		UpdateButton();
	}

	private void ClickNonEquip(GameObject go) {
		if(item==null)
			return;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Artifact);

        item.data.isEquip = false;
        item.UpdateUI();

        UserData.Instance.Save("NonEquipArtifact", true);

		UpdateButton();
	}

    private void OnBuy() {
		if(item==null)
			return;

        // Returns early if this kind is already in the list, so a record is never added twice.
        ArtifactData findArtifactData = UserData.Instance.artifactList.Find(delegate(ArtifactData ArtifactData) { return ArtifactData.kind==item.base_data.GetKind(); } );

        if(findArtifactData!=null)
            return;

        findArtifactData = new ArtifactData();
        findArtifactData.kind = item.base_data.GetKind();
        findArtifactData.level = 1;

        UserData.Instance.artifactList.Add(findArtifactData);

        UserData.Instance.Save("Artifact Buy", true);

        item.data = findArtifactData;
        item.UpdateUI();

		UpdateButton();

        EventManager.Broadcast(MenuArtifact.EVENT.UPDATE);
        EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);

        string msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Artifact);
        // Sends the artifact kind as the int count argument; PopupRewardItem.OnReward uses it to
        // find the definition and its bonus stars.
        EventManager.Broadcast<PopupRewardItem.KIND, int, string>(LobbyManager.EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.ARTIFACT, (int)findArtifactData.kind, msg);
    }

	/// <summary>
	/// Exactly one group is active: sale when unowned, equip when owned and equipped, non-equip
	/// when owned and not equipped.
	/// </summary>
	private void UpdateButton() {
		goSale.SetActive(item.data==null);
		goEquip.SetActive(item.data!=null && item.data.isEquip);
		goNonEquip.SetActive(item.data!=null && !item.data.isEquip);
	}
	
	public void SetUI(ArtifactItem item) {
		this.item = item;

		icon_artifact.spriteName = string.Format("{0}-{1}", item.base_data.Texture, 1);
		icon_artifact.MakePixelPerfect();

		lb_price.text = string.Format("{0}",Defines.ReplacePrice(item.base_data.Price));
		if(item.base_data.GetPriceKind()==ArtifactBase.PRICE_KIND.GEM) {
			icon_price_kind.spriteName = "lobby_gem";
		} else {
			icon_price_kind.spriteName = "lobby_star";
		}
		icon_price_kind.MakePixelPerfect();
		
		int grade = item.base_data.Grade;
		// Centers the active grade icons 30 units apart. For example, grade 3 gives startX -30 and
		// positions -30, 0 and 30.
		int startX = -((grade-1) * 15);
		for(int i=0; i<grade_icons.Count; i++) {
			grade_icons[i].SetActive(i<grade);
			VectorUtil.localx(grade_icons[i].transform, startX + 30 * i);	
		}

		UpdateButton();

		OnLocalize();
	}

    private void OnLocalize() {
		if(item==null)
			return;

		lb_description.text = item.base_data.Description;

		string desc = string.Empty;
		desc = Localization.Get(item.base_data.DescriptionKey);
		string bonus1 = Defines.HexToString(item.base_data.Key0, "E58548");
		string bonus2 = Defines.HexToString(item.base_data.Key1, "E58548");
		string bonus3 = Defines.HexToString(item.base_data.Key2, "E58548");
		
		// The localized string's {0} to {2} placeholders take the three bonus keys, each passed
		// through HexToString with one code, and the whole text then goes through it with another.
		desc = string.Format(desc, bonus1, bonus2, bonus3);
		desc = Defines.HexToString(desc, "A18FCD");
		
		lb_description.text = desc;
    }
}
