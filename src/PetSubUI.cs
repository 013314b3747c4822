/*
 * Drives one pet slot. It picks one of five states from the pet's level, store row and world
 * level, toggles the matching GameObjects, and handles the unlock, buy and level-up buttons. Awake
 * fixes kind to Pet1 before OnEnable's first UpdateUI. The unlock and buy paths deduct gems or
 * stars, then share OnBuy, which sets level 1, saves, redraws and notifies other menus. CheckKind
 * writes kind and pet_store, and UpdateUI's price labels read the pet_store it just stored.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PetSubUI : MonoBehaviour
{
	public enum STATUS
	{
		LOCK,
		BUY,
		LEVELUP,
		LEVELMAX,
		NEXT_UPDATE
	}

	public GameObject go_lock;
	public GameObject go_buy;
	public GameObject go_levelup;
	public GameObject go_levelmax;
	public GameObject go_next_update;
	public GameObject go_texture;
	public UITexture tex_fairy;

	public UILabel lb_unlock_price;
	public UILabel lb_buy_price;
	public UILabel lb_ability;

	public GameObject btn_unlock;
	public GameObject btn_buy;
	public GameObject btn_levelup;

	/// <summary>
	/// Row used for ability text and texture; for an unowned pet it is the level-1 row from CSV.
	/// </summary>
	private FairyBase data;
	private KiwiDefines.FAIRY_KIND kind;
	/// <summary>
	/// Store row for kind, refreshed by CheckKind at level 0 and by both purchase clicks.
	/// </summary>
	private PetStoreBase pet_store;

	private STATUS status;

	private void Start()
	{
		UIEventListener.Get(btn_unlock).onClick = ClickUnLock;
		UIEventListener.Get(btn_buy).onClick = ClickBuy;
		UIEventListener.Get(btn_levelup).onClick = ClickLevelUP;

		EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);
	}

	private void Awake()
	{
		kind = KiwiDefines.FAIRY_KIND.Pet1;
	}

	private void OnEnable()
	{
		UpdateUI(kind, UserData.Instance.GetFairyLevel(kind));
	}

	private void ClickUnLock(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);

		pet_store = CSVData.PetStoreList.Find((PetStoreBase) => PetStoreBase.Kind == kind.ToString());
		if ((int)UserData.Instance.gem >= pet_store.UnLockGem)
		{
			UserData.Instance.gem -= pet_store.UnLockGem;

			EventManager.Broadcast(StarGemUI.EVENT.UPDATE);

			OnBuy();
		}
		else
		{
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
			EventManager.Broadcast(StarGemUI.EVENT.PUNCH_GEM);
			// The Yes button opens the gem shop; the defaulted parameter lets GoGemShop fit the
			// popup's callback.
			KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Popup_WantGem)).YesFunction = GoGemShop;
		}
	}

	private void GoGemShop(object obj = null)
	{
		EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP_GEM);
	}

	private void ClickBuy(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);

		pet_store = CSVData.PetStoreList.Find((PetStoreBase) => PetStoreBase.Kind == kind.ToString());
		if ((long)UserData.Instance.star >= pet_store.UnLockStar)
		{
			UserData.Instance.star -= pet_store.UnLockStar;

			EventManager.Broadcast(StarGemUI.EVENT.UPDATE);

			OnBuy();
		}
		else
		{
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
			EventManager.Broadcast(StarGemUI.EVENT.PUNCH_STAR);
			// A star shortfall only shows a quick notice, while a gem shortfall offers the shop.
			EventManager.Broadcast(LobbyManager.EVENT.POPUP_FAST_NOTICE, KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Popup_WantStar));
		}
	}

	private void OnBuy()
	{
		// Level 1 marks the pet as owned, so the redraw below moves it to LEVELUP or LEVELMAX.
		UserData.Instance.SetFairyLevel(kind, 1);
		UserData.Instance.Save("Friends Buy", true);

		UpdateUI(kind, UserData.Instance.GetFairyLevel(kind));

		EventManager.Broadcast(MenuPet.EVENT.UPDATE);

		EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);
		
		string msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Pet);
		EventManager.Broadcast(LobbyManager.EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.PET, 0, msg);
	}

	private void ClickLevelUP(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
		// The static field hands the kind to the level-up menu before that menu is opened.
		MenuLevelUp.fairyKind = kind;
		EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP);
	}

	/// <summary>
	/// Maps levels to states: -1 gives NEXT_UPDATE. 0 gives BUY when world_level has reached
	/// UnLockWorldLevel, LOCK otherwise, and LEVELUP if no store row exists. Above 0 it compares
	/// with the fairy's row count; with 10 rows, level 9 gives LEVELUP and level 10 gives LEVELMAX.
	/// </summary>
	private STATUS CheckKind(KiwiDefines.FAIRY_KIND kind, int level)
	{
		// The parameter hides the field, so this line updates the field that later clicks read.
		this.kind = kind;

		if (level == -1)
		{
			return STATUS.NEXT_UPDATE;
		}
		else if (level == 0)
		{
			pet_store = CSVData.PetStoreList.Find((PetStoreBase) => PetStoreBase.Kind == kind.ToString());

			if (pet_store != null)
			{
				if (pet_store.UnLockWorldLevel <= UserData.Instance.world_level)
				{
					return STATUS.BUY;
				}
				else
				{
					return STATUS.LOCK;
				}
			}
			else
			{
				return STATUS.LEVELUP;
			}
		}
		else
		{
			if (level >= CSVData.GetListCount(CSVData.FairyKindToKey(kind)))
			{
				return STATUS.LEVELMAX;
			}
			else
			{
				return STATUS.LEVELUP;
			}
		}
	}

	public void UpdateUI(KiwiDefines.FAIRY_KIND kind, int level)
	{
		data = UserData.Instance.GetFairyBase(kind);

		// Must come before the price switch, since LOCK and BUY only arise at level 0, where this
		// call stores the pet_store those cases read.
		status = CheckKind(kind, level);

		if (level <= 0)
		{
			// Swapping in the level-1 row gives an unowned pet ability text and a picture to show.
			data = CSVData.GetFairyBase(CSVData.FairyKindToKey(kind), 1);
		}

		OnLocalize();

		go_lock.SetActive(status == STATUS.LOCK);
		go_buy.SetActive(status == STATUS.BUY);
		go_levelup.SetActive(status == STATUS.LEVELUP);
		go_levelmax.SetActive(status == STATUS.LEVELMAX);

		go_next_update.SetActive(status == STATUS.NEXT_UPDATE);
		// The picture shows in every state except LOCK and NEXT_UPDATE.
		go_texture.SetActive(status != STATUS.LOCK && status != STATUS.NEXT_UPDATE);

		switch (status)
		{
			case STATUS.LOCK:
				lb_unlock_price.text = Defines.ReplacePrice(pet_store.UnLockGem);
				break;
			case STATUS.BUY:
				lb_buy_price.text = Defines.ReplacePrice((float)pet_store.UnLockStar);
				break;
			case STATUS.LEVELUP:
				break;
			case STATUS.LEVELMAX:
				break;
			case STATUS.NEXT_UPDATE:
				break;
		}

		UpdateTexture(kind);
	}

	private void OnLocalize()
	{
		if (data == null) return;

		// The localized text is a format string whose {0} receives the value plus "%", e.g.
		// Ability 15 becomes "15%" in its own colour, and then the whole sentence is wrapped in a
		// second colour.
		string str = Localization.Get(data.AbilityKey);
		string percent = Defines.HexToString(data.Ability + "%", "EA8847");
		str = string.Format(str, percent);
		str = Defines.HexToString(str, "A18FCD");
		lb_ability.text = str;
	}

	private void UpdateTexture(KiwiDefines.FAIRY_KIND kind)
	{
		if (data == null) return;

		// Loads from Resources under Images/<key>/<Texture>.
		string path = string.Format("Images/{0}/{1}", data.key.ToString(), data.Texture);

		tex_fairy.mainTexture = Resources.Load<Texture2D>(path);
		tex_fairy.MakePixelPerfect();

		// The scale is set after MakePixelPerfect so Pet1 shows at 0.7 of its native-size widget
		// while other kinds stay at 1.
		if (kind == KiwiDefines.FAIRY_KIND.Pet1)
		{
			tex_fairy.transform.localScale = VectorUtil.scale2D(0.7f);
		}
		else
		{
			tex_fairy.transform.localScale = VectorUtil.scale2D(1f);
		}
	}
}
