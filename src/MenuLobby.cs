/*
 * Drives the lobby screen: it shows the fairy, the owned pets and the player's name, plays a
 * one-time effect for a new best score, and turns button clicks into EventManager broadcasts that
 * open menus or popups. Open refreshes the fairy, pet and name display each time the screen is
 * shown. Start runs once to register the click and event handlers and push the score into the
 * counter. ClickButton sorts each click by the object clicked. Friends and ranking clicks first
 * check login and privacy before their menu opens.
 */
using DG.Tweening;
using UnityEngine;

public class MenuLobby : MenuBase
{
	public enum EVENT
	{
		START
	}

	public GameObject btn_option;

	public GameObject btn_myinfo;

	public GameObject btn_pet;

	public GameObject btn_artifact;

	public GameObject btn_shop;

	public GameObject btn_friends;

	public GameObject btn_leaderboard;

	public GameObject btn_achievement;

	public GameObject btn_start;

	public GameObject btn_levelup;

	public GameObject btn_shop_item;

	public GameObject go_display_name;

	public UILabel lb_display_name;

	public GameObject go_bestscore;

	public NumberLongUI bestscoreN;

	public UILabel lb_bestscore_text;

	public FairyUI fairyUI;

	public PetUI pet1;

	public PetUI pet2;

	public PetUI pet3;

	public PetUI pet4;

	/// <summary>
	/// Set by the first start click and read by ClickButton to ignore later ones. Nothing in this
	/// class clears it.
	/// </summary>
	private bool isStart;

	public override void Open()
	{
		base.Open();

		fairyUI.UpdateUI(UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy));

		// A pet slot is shown only when that pet's level is above 0, so a pet at level 0 stays
		// hidden.
		pet1.gameObject.SetActive((int)UserData.Instance.pet1Level > 0);
		pet2.gameObject.SetActive((int)UserData.Instance.pet2Level > 0);
		pet3.gameObject.SetActive((int)UserData.Instance.pet3Level > 0);
		pet4.gameObject.SetActive((int)UserData.Instance.pet4Level > 0);

		// UpdateUI runs only for pets that are shown, so hidden slots are never filled.
		if ((int)UserData.Instance.pet1Level > 0)
		{
			pet1.UpdateUI(KiwiDefines.FAIRY_KIND.Pet1);
		}
		if ((int)UserData.Instance.pet2Level > 0)
		{
			pet2.UpdateUI(KiwiDefines.FAIRY_KIND.Pet2);
		}
		if ((int)UserData.Instance.pet3Level > 0)
		{
			pet3.UpdateUI(KiwiDefines.FAIRY_KIND.Pet3);
		}
		if ((int)UserData.Instance.pet4Level > 0)
		{
			pet4.UpdateUI(KiwiDefines.FAIRY_KIND.Pet4);
		}

		// When the stored "Hacking" flag equals 1, the name label is tinted with a fixed color.
		// Any other value, or no stored flag, leaves the color as it is.
		int hacking = PlayerPrefs.GetInt("Hacking", 0);
		if (hacking == 1)
		{
			lb_display_name.color = NGUIMath.HexToColor(0xE58548FFu);
		}
		

		OnLocalize();
	}

	/// <summary>
	/// Copies the PlayFab display name into UserData before showing it, so the lobby label and
	/// UserData hold the same name. It also runs on the Localize and UpdateDisplayName events.
	/// </summary>
	private void OnLocalize()
	{
		UserData.Instance.display_name = PlayFabManager.Instance.display_name;
		lb_display_name.text = UserData.Instance.display_name;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		AddListener();
		SetBestScore();
	}

	/// <summary>
	/// The punch animation and sound play only when the saved best score is below the current one.
	/// Copying bestscore into bestscoreOld and saving means the effect plays once per new record.
	/// For example, old 1200 and new 1500 plays it and stores 1500 as old, so the next call sees
	/// 1500 &lt; 1500 and stays quiet.
	/// </summary>
	private void SetBestScore()
	{
		if ((long)UserData.Instance.bestscoreOld < (long)UserData.Instance.bestscore)
		{
			bestscoreN.transform.DOPunchScale(VectorUtil.scale2D(1.01F), 0.5F, 1, 0.1F);
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BestScore);
		}
		// holdvalue gets the old score and value gets the new one, in that order.
		bestscoreN.holdvalue = (long)UserData.Instance.bestscoreOld;
		bestscoreN.value = (long)UserData.Instance.bestscore;
		UserData.Instance.bestscoreOld = UserData.Instance.bestscore;
		UserData.Instance.Save("BestScore", true);
	}

	/// <summary>
	/// Runs once from Start. Click handlers are set by assignment, so each button has one handler.
	/// Three EventManager listeners are added: the START event, Localize, and display-name updates.
	/// </summary>
	private void AddListener()
	{
		UIEventListener.Get(this.btn_option).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_myinfo).onClick = this.ClickButton;
		UIEventListener.Get(this.go_display_name).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_pet).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_artifact).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_shop).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_friends).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_leaderboard).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_achievement).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_start).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_levelup).onClick = this.ClickButton;
		UIEventListener.Get(this.btn_shop_item).onClick = this.ClickButton;
		EventManager.AddListener(MenuLobby.EVENT.START, this.StartGame);
		EventManager.AddListener(GlobalOption.Event.Localize, this.OnLocalize);
		EventManager.AddListener<PlayFabData>(PlayFabManager.RESPONSE_EVENT.UpdateDisplayName, UpdateDisplayName);
	}

	private void UpdateDisplayName(PlayFabData fData)
	{
		OnLocalize();
	}

	/// <summary>
	/// Compares the clicked object against each known button in turn. An object that matches none
	/// of them does nothing.
	/// </summary>
	private void ClickButton(GameObject go)
	{
		if (go == this.btn_pet)
		{
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
			EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.PET);
		}
		else
		{
			if (go == this.btn_artifact)
			{
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
				EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.ARTIFACT);
			}
			else
			{
				if (go == this.btn_shop)
				{
					KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
					EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP);
				}
				else
				{
					if (go == this.btn_friends)
					{
						KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
						// Friends needs a login. Without one, a confirm popup appears and its Yes
						// opens My Info. With a login but privacy not accepted, the privacy popup
						// opens with FRIENDS as its target instead of the menu.
						if (!PlayFabManager.Instance.IsLogin)
						{
							KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_LoginFirst)).YesFunction = this.OpenMyInfo;
						}
						else
						{
							if (!UserData.Instance.isPrivacy)
							{
								EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.POPUP_PRIVACY, LobbyManager.MENU_LIST.FRIENDS);
							}
							else
							{
								EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.FRIENDS);
							}
						}
					}
					else
					{
						if (go == this.btn_leaderboard)
						{
							KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
							if (!PlayFabManager.Instance.IsLogin)
							{
								KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_LoginFirst)).YesFunction = this.OpenMyInfo;
							}
							else
							{
								if (!UserData.Instance.isPrivacy)
								{
									EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.POPUP_PRIVACY, LobbyManager.MENU_LIST.RANKING);
								}
								else
								{
									EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.RANKING);
								}
							}
						}
						else
						{
							if (go == this.btn_achievement)
							{
								KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
								// Both the Google Play and the Game Center show-achievements
								// events are broadcast, whatever the platform.
								EventManager.Broadcast(KiwiAOS_GooglePlay.EVENT.ShowAchievementsUI);
								EventManager.Broadcast(KiwiIOS_GameCenter.EVENT.ShowAchievementsUI);
							}
							else
							{
								if (go == this.btn_option)
								{
									KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
									EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.OPTION);
								}
								else
								{
									if (go == this.btn_myinfo)
									{
										KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
										EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.MY_INFO);
									}
									else
									{
										if (go == this.go_display_name)
										{
											KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
											EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.MY_INFO);
										}
										else
										{
											if (go == this.btn_start)
											{
												// Only the first start click goes on to StartGame.
												// The EVENT.START listener calls StartGame directly
												// and does not check this flag.
												if (this.isStart)
												{
													return;
												}
												this.isStart = true;
												KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button2);
												this.StartGame();
											}
											else
											{
												if (go == this.btn_levelup)
												{
													KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button2);
													// The static fairy kind is set before the broadcast,
													// so it already holds Fairy when the LEVELUP menu
													// opens.
													MenuLevelUp.fairyKind = KiwiDefines.FAIRY_KIND.Fairy;
													EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP);
												}
												else
												{
													// The item shop button opens the same SHOP menu as
													// btn_shop.
													if (go == this.btn_shop_item)
													{
														KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
														EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Used as the YesFunction of the login-first popup. The object argument is ignored.
	/// </summary>
	private void OpenMyInfo(object obj = null)
	{
		EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.MY_INFO);
	}

	private void StartGame()
	{
		EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.LOBBY_START);
	}
}
