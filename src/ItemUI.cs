/*
 * Shows the player's counts of four consumable items and punches an item's icon when a purchase is
 * announced. Start subscribes to the BUY and UPDATE events. OnEnable, both events and each
 * purchase all redraw the labels from UserData.Instance. isItemSelect picks between a padded
 * "x007" style and a bare number. Each redraw also swaps the x5 icon's sprite depending on whether
 * the A08 artifact is equipped.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemUI : MonoBehaviour
{
	public enum EVENT
	{
		UPDATE,
		BUY
	}

	public UISprite icon_auto;
	public UISprite icon_x5;
	public UISprite icon_booster;
	public UISprite icon_10x;

	public UILabel lb_auto;
	public UILabel lb_x5;
	public UILabel lb_booster;
	public UILabel lb_10x;

	public bool isItemSelect = false;

	private void Start()
	{
		EventManager.AddListener<ShopItemBase.KIND>(EVENT.BUY, BuyItem);
		EventManager.AddListener(EVENT.UPDATE, UpdateItem);
	}

	void OnEnable()
	{
		UpdateItem();
	}

	void BuyItem(ShopItemBase.KIND kind)
	{
		switch (kind)
		{
			case ShopItemBase.KIND.Auto:
				if (icon_auto != null)
				{
					// Finishing any running tween first means a second purchase during a punch
					// starts from the resting scale instead of stacking on a half-played punch.
					icon_auto.transform.DOComplete();
					// Punch lasts 0.3 seconds with one vibration and 0.1 elasticity.
					icon_auto.transform.DOPunchScale(VectorUtil.scale2D(1f), 0.3f, 1, 0.1f);
				}
				break;

			case ShopItemBase.KIND.GemX5:
				if (icon_x5 != null)
				{
					icon_x5.transform.DOComplete();
					icon_x5.transform.DOPunchScale(VectorUtil.scale2D(1f), 0.3f, 1, 0.1f);
				}
				break;

			case ShopItemBase.KIND.Booster:
				if (icon_booster != null)
				{
					icon_booster.transform.DOComplete();
					icon_booster.transform.DOPunchScale(VectorUtil.scale2D(1f), 0.3f, 1, 0.1f);
				}
				break;

			case ShopItemBase.KIND.Speed10x:
				if (icon_10x != null)
				{
					icon_10x.transform.DOComplete();
					icon_10x.transform.DOPunchScale(VectorUtil.scale2D(1f), 0.3f, 1, 0.1f);
				}
				break;
		}

		// Runs for every kind, including ones with no matching case, so the counts always refresh
		// after a buy event.
		UpdateItem();
	}

	void UpdateItem()
	{
		if (!isItemSelect)
		{
			if (lb_auto != null)
			{
				// D3 pads to at least three digits, e.g. 7 gives "x007" and 1234 gives "x1234";
				// the int cast gives the integer format a plain int to work on.
				lb_auto.text = string.Format("x{0:D3}", (int)UserData.Instance.item_auto);
			}

			if (lb_x5 != null)
			{
				lb_x5.text = string.Format("x{0:D3}", (int)UserData.Instance.item_x5);
			}

			if (lb_booster != null)
			{
				lb_booster.text = string.Format("x{0:D3}", (int)UserData.Instance.item_booster);
			}

			if (lb_10x != null)
			{
				lb_10x.text = string.Format("x{0:D3}", (int)UserData.Instance.item_10x);
			}
		}
		else
		{
			if (lb_auto != null)
			{
				// Unpadded form for the selection screen, e.g. 7 gives "7".
				lb_auto.text = string.Format("{0}", (int)UserData.Instance.item_auto);
			}
			
			if (lb_x5 != null)
			{
				lb_x5.text = string.Format("{0}", (int)UserData.Instance.item_x5);
			}
			
			if (lb_booster != null)
			{
				lb_booster.text = string.Format("{0}", (int)UserData.Instance.item_booster);
			}
			
			if (lb_10x != null)
			{
				lb_10x.text = string.Format("{0}", (int)UserData.Instance.item_10x);
			}
		}
		
		if(icon_x5 != null) 
		{
			// Find returns null when the list has no A08 entry, and the null check below then
			// falls back to the second sprite.
			ArtifactData artifactData = UserData.Instance.artifactList.Find((ArtifactData) => ArtifactData.kind == ArtifactBase.KIND.A08);
			if(artifactData != null && artifactData.isEquip)
			{
				icon_x5.spriteName = "lobby_buff04";
			}
			else
			{
				icon_x5.spriteName = "lobby_buff02";
			}
		}
	}
}
