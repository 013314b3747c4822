/*
 * Shows the pet screen: fairy and four pet slots, a total of their levels, and a detail panel for
 * the chosen slot, with an arrow that moves to that slot. Open wires the slot clicks and the
 * UPDATE event, then refreshes. Any UPDATE broadcast repaints every slot and the total. Start
 * wires the back button, which returns to the lobby.
 */
using UnityEngine;

public class MenuPet : MenuBase
{
	public enum EVENT
	{
		UPDATE
	}

	public GameObject btn_back;

	public UILabel lb_score;

	public FairyUI fairy;

	public PetUI pet1;

	public PetUI pet2;

	public PetUI pet3;

	public PetUI pet4;

	public GameObject arrow_pos_fairy;

	public GameObject arrow_pos_pet1;

	public GameObject arrow_pos_pet2;

	public GameObject arrow_pos_pet3;

	public GameObject arrow_pos_pet4;

	public GameObject go_arrow;

	public GameObject btn_fairy;

	public GameObject btn_pet1;

	public GameObject btn_pet2;

	public GameObject btn_pet3;

	public GameObject btn_pet4;

	public PetSubUI subUI;

	public override void Open()
	{
		base.Open();
		// The handlers are set by assignment, so running Open again replaces them rather than
		// stacking them.
		UIEventListener.Get(this.btn_fairy).onClick = this.ClickPet;
		UIEventListener.Get(this.btn_pet1).onClick = this.ClickPet;
		UIEventListener.Get(this.btn_pet2).onClick = this.ClickPet;
		UIEventListener.Get(this.btn_pet3).onClick = this.ClickPet;
		UIEventListener.Get(this.btn_pet4).onClick = this.ClickPet;
		// The listener from an earlier Open is taken off first, so one UPDATE broadcast runs
		// UpdateUI once.
		EventManager.RemoveListener(MenuPet.EVENT.UPDATE, this.UpdateUI);
		EventManager.AddListener(MenuPet.EVENT.UPDATE, this.UpdateUI);
		this.UpdateUI();
	}

	private void ClickUpdateWait(GameObject go)
	{
		KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Pet_UpdateWaiting));
	}

	/// <summary>
	/// Refreshes every slot, even those at level 0, then shows the sum of all five levels. For
	/// example, fairy 10 and pets 3, 0, 2, 0 show "15".
	/// </summary>
	private void UpdateUI()
	{
		this.fairy.UpdateUI(UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy));
		this.pet1.UpdateUI(KiwiDefines.FAIRY_KIND.Pet1);
		this.pet2.UpdateUI(KiwiDefines.FAIRY_KIND.Pet2);
		this.pet3.UpdateUI(KiwiDefines.FAIRY_KIND.Pet3);
		this.pet4.UpdateUI(KiwiDefines.FAIRY_KIND.Pet4);
		int totalLevel = (int)UserData.Instance.fairyLevel + (int)UserData.Instance.pet1Level + (int)UserData.Instance.pet2Level + (int)UserData.Instance.pet3Level + (int)UserData.Instance.pet4Level;
		this.lb_score.text = totalLevel.ToString();
	}

	/// <summary>
	/// Fills the detail panel with the clicked slot's kind and level and moves the arrow to that
	/// slot's anchor. The fairy reads fairyLevel directly, while pets go through GetFairyLevel. The
	/// sound plays even when the object matches no slot.
	/// </summary>
	private void ClickPet(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (go == this.btn_pet1)
		{
			this.subUI.UpdateUI(KiwiDefines.FAIRY_KIND.Pet1, UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet1));
			this.go_arrow.transform.position = this.arrow_pos_pet1.transform.position;
		}
		else
		{
			if (go == this.btn_pet2)
			{
				this.subUI.UpdateUI(KiwiDefines.FAIRY_KIND.Pet2, UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet2));
				this.go_arrow.transform.position = this.arrow_pos_pet2.transform.position;
			}
			else
			{
				if (go == this.btn_pet3)
				{
					this.subUI.UpdateUI(KiwiDefines.FAIRY_KIND.Pet3, UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet3));
					this.go_arrow.transform.position = this.arrow_pos_pet3.transform.position;
				}
				else
				{
					if (go == this.btn_pet4)
					{
						this.subUI.UpdateUI(KiwiDefines.FAIRY_KIND.Pet4, UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet4));
						this.go_arrow.transform.position = this.arrow_pos_pet4.transform.position;
					}
					else
					{
						if (go == this.btn_fairy)
						{
							this.subUI.UpdateUI(KiwiDefines.FAIRY_KIND.Fairy, (int)UserData.Instance.fairyLevel);
							this.go_arrow.transform.position = this.arrow_pos_fairy.transform.position;
						}
					}
				}
			}
		}
	}

	private void Start()
	{
		UIEventListener.Get(this.btn_back).onClick = this.GoLobby;
	}

	private void GoLobby(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LOBBY);
	}
}
