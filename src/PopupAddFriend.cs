/*
 * Runs the add-friend popup. A name typed by the player is sent as a PlayFab friend add, and the
 * popup answers the success and failure events. Open clears the name field. The success handler
 * sends a second request with the same name and closes the popup, but only while the popup is
 * open.
 */
using PlayFab;
using UnityEngine;

public class PopupAddFriend : APopup
{
	public GameObject btn_close;

	public GameObject btn_add;

	public UIInput input_name;

	public UILabel lb_display_name;

	public override void Open()
	{
		base.Open();
		this.input_name.value = string.Empty;
	}

	private void Start()
	{
		UIEventListener.Get(this.btn_close).onClick = this.ClickClose;
		UIEventListener.Get(this.btn_add).onClick = this.ClickAddFriend;
		EventDelegate.Add(this.input_name.onSubmit, this.OnSubmit);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.AddFriendSuccess, this.AddFriendSuccess);
		EventManager.AddListener<PlayFabErrorCode>(PlayFabManager.RESPONSE_EVENT.AddFriendFail, this.AddFriendFail);
	}

	private void OnSubmit()
	{
	}

	private void AddFriendSuccess()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		// An accepted friend request answers here too; only an add sent from this open popup goes on.
		if (!this.isActive)
		{
			return;
		}
		// Sends the follow-up request with the same typed name and then closes, so the field must
		// not change between the add and this step.
		PlayFabManager.Instance.RequestSendAddFriend(this.input_name.value);
		this.ClosePopup();
	}

	/// <summary>
	/// UsersAlreadyFriends shows the "already friends" notice, and any other error shows "not
	/// found".
	/// </summary>
	private void AddFriendFail(PlayFabErrorCode error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		if (error == PlayFabErrorCode.UsersAlreadyFriends)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_AddFriends_Already));
		}
		else
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Friends_NotFind));
		}
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		this.ClosePopup();
	}

	private void ClickAddFriend(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		// At 100 friends or more, a full notice appears and nothing is sent. An empty name is
		// ignored without a message. The loading indicator shown here is hidden by either
		// response.
		if (PlayFabCenter.friendsList.Count >= 100)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Friends_Full));
			return;
		}
		if (string.IsNullOrEmpty(this.input_name.value))
		{
			return;
		}
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		PlayFabManager.Instance.RequestAddFriend(this.input_name.value);
	}
}
