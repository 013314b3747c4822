/*
 * Reward popup that credits the player with the given kind and count, shows the matching icon and
 * message, saves user data and closes itself after 2.5 seconds. isLock stays true for that whole
 * time. For ARTIFACT, the count argument carries the artifact kind id and is replaced by that
 * artifact's bonus star amount, which is what gets credited and shown. PET only plays a sound and
 * credits nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupRewardItem : APopup {
	public enum EVENT {
		CLOSE
	}

	public enum KIND {
		GEM,
		STAR,
		ITEM_X5,
		ITEM_AUTO,
		ITEM_10X,
		ITEM_Booster,
		ARTIFACT,
		PET
	}

	public UISprite icon_reward;
	public UISprite icon_bg;
	public UILabel lb_count;
	public UILabel lb_msg;


	public PopupRewardItem() {
	}

	public void OnReward(KIND kind, int count, string msg) {
		// Set for the popup's whole lifetime and cleared by IE_Close just before closing.
		isLock = true;

		lb_msg.text = msg;
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.RulletReward);


		switch(kind) {
		case KIND.GEM:
			icon_reward.spriteName = "lobby_gem";
			UserData.Instance.gem += count;
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast(StarGemUI.EVENT.PUNCH_GEM);
			EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
			break;
		case KIND.ITEM_AUTO:
			UserData.Instance.item_auto += count;
			icon_reward.spriteName = "lobby_buff01";
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast<ShopItemBase.KIND>(ItemUI.EVENT.BUY, ShopItemBase.KIND.Auto);
			break;
		case KIND.ITEM_X5:
			UserData.Instance.item_x5 += count;

			ArtifactData getArtifactData = UserData.Instance.artifactList.Find(delegate(ArtifactData ArtifactData) { return ArtifactData.kind==ArtifactBase.KIND.A08; });
			// The x5 icon changes when artifact A08 is owned and equipped.
			if(getArtifactData != null && getArtifactData.isEquip) {
                icon_reward.spriteName = "lobby_buff04";
			} else {
                icon_reward.spriteName = "lobby_buff02";
            }
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast<ShopItemBase.KIND>(ItemUI.EVENT.BUY, ShopItemBase.KIND.GemX5);
			break;
		case KIND.ITEM_Booster:
			UserData.Instance.item_booster += count;
			icon_reward.spriteName = "lobby_buff05";
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast<ShopItemBase.KIND>(ItemUI.EVENT.BUY, ShopItemBase.KIND.Booster);
			break;
		case KIND.ITEM_10X:
			UserData.Instance.item_10x += count;
			icon_reward.spriteName = "lobby_buff03";
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast<ShopItemBase.KIND>(ItemUI.EVENT.BUY, ShopItemBase.KIND.Speed10x);
			break;
		case KIND.STAR:
			UserData.Instance.star += count;
			icon_reward.spriteName = "lobby_star";
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
			EventManager.Broadcast(StarGemUI.EVENT.PUNCH_STAR);
			EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
			break;
		case KIND.PET:
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Rebirth);
			break;

		case KIND.ARTIFACT:
			// count arrives here as an artifact kind id, as sent by ArtifactSubUI.OnBuy.
			ArtifactBase getArtifactBase = CSVData.ArtifactList.Find( delegate(ArtifactBase ArtifactBase) { return (int)ArtifactBase.GetKind()==count; } );
            icon_reward.spriteName = "lobby_star";
            UserData.Instance.star += getArtifactBase.BonusStar;
            // From here on, count means stars granted, so a zero bonus hides the icon and count
            // label below.
            count = getArtifactBase.BonusStar;
            if(count > 0) {
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
                EventManager.Broadcast(StarGemUI.EVENT.PUNCH_STAR);
                EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
            }
			break;
		}

		// For the currency and item kinds count is the amount credited; a zero count hides both
		// the icon and the label.
		icon_reward.gameObject.SetActive(count > 0);
		lb_count.gameObject.SetActive(count > 0);

		if(count>0) {
			// The background anchor offset is -68 while the icon row is visible and -18 when it is
			// hidden.
			icon_bg.bottomAnchor.absolute = -68;
		} else {
			icon_bg.bottomAnchor.absolute = -18;
		}
		icon_reward.MakePixelPerfect();

		lb_count.text = string.Format("{0}", count);


		// Saves once after crediting, for every kind.
		UserData.Instance.Save("RewardItem", true);

		StartCoroutine(IE_Close());
	}

	private IEnumerator IE_Close() {
		yield return new WaitForSeconds(2.5f);

		isLock = false;
		ClosePopup();
	}
}
