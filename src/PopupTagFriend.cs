/*
 * Popup that tags the friend whose PlayFab id was passed to SetID, using the text typed in
 * input_name. Pressing add shows the loading overlay and sends the request. The TagFriend response
 * event then hides the overlay and closes the popup.
 */
using UnityEngine;

public class PopupTagFriend : APopup {
    public GameObject btn_close;
    public GameObject btn_add;
    public UIInput input_name;
	public UILabel lb_display_name;

	private string playfabId = string.Empty;

	public override void Open() {
		base.Open();

		// Clears any text left from the previous use.
		input_name.value = string.Empty;
	}

	// Use this for initialization
	void Start () {
        UIEventListener.Get(btn_close).onClick = ClickClose;
		UIEventListener.Get(btn_add).onClick = ClickTagFriend;

		EventDelegate.Add(input_name.onSubmit, OnSubmit);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.TagFriend, TagFriend);
	}

	public void SetID(string id) {
		playfabId = id;
	}

	private void OnSubmit() {
		
	}

	private void TagFriend() {
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		ClosePopup();
	}

    private void ClickClose(GameObject go) {
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        ClosePopup();
    }

	private void ClickTagFriend(GameObject go) {
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		// Empty input sends nothing, although the button sound still plays.
		if(string.IsNullOrEmpty(input_name.value))
			return;

		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		PlayFabManager.Instance.RequestSetFriendTags(playfabId, input_name.value);
	}

}
