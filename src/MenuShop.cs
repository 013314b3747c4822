/*
 * Runs the shop screen with item and gem tabs. It fills in-app prices from the store, sets the
 * free-gem and restore buttons per platform, and shows x5 or x7 bonus text depending on an
 * equipped artifact. Open refreshes prices when the store is already connected and asks for a
 * connection again. OpenTab picks a tab one frame later. Tab changes reset both scroll views one
 * frame later. A loaded store inventory overwrites the shown gem prices and tells the gem items to
 * repaint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuShop : MenuBase
{
	public enum TAB
	{
		ITEM,
		GEM
	}

	public GameObject btn_back;

	public UIToggle tg_item;

	public UIToggle tg_gem;

	public UIScrollView sv_item;

	public UIScrollView sv_gem;

	public GameObject btn_freegem;

	public GameObject btn_restore;

	public UILabel lb_5x;

	public UILabel lb_tip;

	public List<UISprite> item_x5_icons;

	private MenuShop.TAB currentTab;

	/// <summary>
	/// The inventory listener is added in Awake, before Start, so a store load that finishes early
	/// still updates prices.
	/// </summary>
	private void Awake()
	{
		EventManager.AddListener<bool>(Kiwi_Common.EVENT.InAppInventoryLoaded, this.InAppInventoryLoaded);
	}

	private void Start()
	{
		UIEventListener.Get(this.btn_back).onClick = this.BackMenu;
		UIEventListener.Get(this.btn_freegem).onClick = this.ClickFreeGem;
		EventDelegate.Add(this.tg_item.onChange, this.ChangeToggle);
		EventDelegate.Add(this.tg_gem.onChange, this.ChangeToggle);
		UIEventListener.Get(this.tg_item.gameObject).onClick = this.ClickToggle;
		UIEventListener.Get(this.tg_gem.gameObject).onClick = this.ClickToggle;
		UIEventListener.Get(this.btn_restore).onClick = this.ClickRestore;
		EventManager.AddListener(GlobalOption.Event.Localize, this.OnLocalize);
		this.OnLocalize();
	}

	/// <summary>
	/// With the free-gem button shown, the restore button moves to local x 120. Without it, the
	/// restore button sits at x 0.
	/// </summary>
	private void SetFreeGemUI(bool isActive)
	{
		if (isActive)
		{
			this.btn_freegem.SetActive(true);
			VectorUtil.localx(this.btn_restore.transform, 120F);
		}
		else
		{
			this.btn_freegem.SetActive(false);
			VectorUtil.localx(this.btn_restore.transform, 0F);
		}
	}

	private void OnLocalize()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			this.lb_tip.text = Localization.Get(KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_ShopGem_Tip_iOS));
		}
		else
		{
			this.lb_tip.text = Localization.Get(KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_ShopGem_Tip_Android));
		}
	}

	public override void Open()
	{
		base.Open();
		// A connected store gives prices at once. The connect request is still broadcast every
		// time, and a later load comes back through InAppInventoryLoaded.
		if (Kiwi_Common.Instance.IsInAppConnected())
		{
			this.InAppInventoryLoaded(true);
		}
		EventManager.Broadcast(Kiwi_Common.EVENT.InAppConnect);
		// On Android the free-gem button needs both the PlayFab and the Igaworks login. iPhone
		// always hides it, and other platforms leave it as it was.
		RuntimePlatform platform = Application.platform;
		if (platform != RuntimePlatform.Android)
		{
			if (platform == RuntimePlatform.IPhonePlayer)
			{
				this.SetFreeGemUI(false);
			}
		}
		else
		{
			this.SetFreeGemUI(PlayFabManager.Instance.IsLogin && KiwiAOS_Igaworks.isLogin);
		}
		this.OnArtifactEffect();
	}

	/// <summary>
	/// The tab is stored and applied one frame later in IE_Open, which then resets the scroll
	/// views.
	/// </summary>
	public void OpenTab(MenuShop.TAB tab)
	{
		this.currentTab = tab;
		base.StartCoroutine(this.IE_Open());
	}

	private IEnumerator IE_Open()
	{
		yield return null;
		this.UpdateTab(this.currentTab);
		this.ChangeToggle();
		yield break;
	}

	/// <summary>
	/// Does nothing on failure or when there is no PlayFabManager. A gem entry keeps its old cash
	/// text when the store returns an empty price for its SKU.
	/// </summary>
	private void InAppInventoryLoaded(bool isSuccess)
	{
		if (PlayFabManager.Instance == null)
		{
			return;
		}
		if (!isSuccess)
		{
			return;
		}
		for (int i = 0; i < UserData.Instance.shopGemList.Count; i++)
		{
			string inAppPrice = Kiwi_Common.Instance.GetInAppPrice(UserData.Instance.shopGemList[i].GetSKU());
			if (!string.IsNullOrEmpty(inAppPrice))
			{
				UserData.Instance.shopGemList[i].cash = inAppPrice;
			}
		}
		EventManager.Broadcast(ShopGemItem.EVENT.UPDATE_ITEM);
	}

	private void OnArtifactEffect()
	{
		// With artifact A08 equipped the bonus text and icons show the x7 versions; without it
		// the x5 versions.
		ArtifactData artifactData = UserData.Instance.artifactList.Find((ArtifactData s) => s.kind == ArtifactBase.KIND.A08);
		bool isX7 = artifactData != null && artifactData.isEquip;
		KiwiDefines.LocalizeLabel(this.lb_5x, isX7 ? KiwiDefines.CSV.Game_Shop_X7_Description : KiwiDefines.CSV.Game_Shop_X5_Description);
		if (this.item_x5_icons != null)
		{
			for (int i = 0; i < this.item_x5_icons.Count; i++)
			{
				this.item_x5_icons[i].spriteName = isX7 ? "lobby_buff04" : "lobby_buff02";
			}
		}
	}

	private void ClickFreeGem(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.OpenAdpopcorn);
	}

	private void ClickRestore(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (Kiwi_Common.Instance.IsInAppConnected())
		{
			EventManager.Broadcast(Kiwi_Common.EVENT.RestoreItem);
		}
		else
		{
			EventManager.Broadcast(Kiwi_Common.EVENT.InAppConnect);
		}
	}

	private void ClickToggle(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
	}

	/// <summary>
	/// Turns on the tab's toggle and sends a retention event named after the tab.
	/// </summary>
	private void UpdateTab(MenuShop.TAB tab)
	{
		if (tab != MenuShop.TAB.GEM)
		{
			if (tab == MenuShop.TAB.ITEM)
			{
				this.tg_item.value = true;
				EventManager.Broadcast<string>(KiwiAOS_Igaworks.EVENT.Retention, "MenuShop_ITEM");
			}
		}
		else
		{
			this.tg_gem.value = true;
			EventManager.Broadcast<string>(KiwiAOS_Igaworks.EVENT.Retention, "MenuShop_GEM");
		}
	}

	private void BackMenu(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
	}

	/// <summary>
	/// The reset waits one frame, then puts both scroll views back at their start.
	/// </summary>
	private void ChangeToggle()
	{
		base.StartCoroutine(this.IE_ResetPosition());
	}

	private IEnumerator IE_ResetPosition()
	{
		yield return null;
		this.sv_item.ResetPosition();
		this.sv_gem.ResetPosition();
		yield break;
	}
}
