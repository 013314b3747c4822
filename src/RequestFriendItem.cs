/*
 * Shows one incoming friend request with accept, decline and info buttons. Accepting checks login
 * and the friend cap and sends the add request, then removes the request the same way declining
 * does. Removal asks the server to delete the request, drops it from the cached list and
 * broadcasts updates so the alarm and the list redraw. The info button requests the sender's user
 * data; every item listens, and only the one whose friend id matches opens the popup.
 */
using UnityEngine;
using PlayFab.ClientModels;
using JsonFx.Json;

public class RequestFriendItem : MonoBehaviour {
	public UILabel lb_display_name;
    public UILabel lb_id;
    public GameObject btn_accept;
    public GameObject btn_remove;
    public GameObject btn_information;

    public PlayfabRequestAddFriendInfo friend { get; set; }

	void Start () {
        UIEventListener.Get(btn_accept).onClick = ClickAccept;
        UIEventListener.Get(btn_remove).onClick = ClickRemove;
        UIEventListener.Get(btn_information).onClick = ClickInformation;

        EventManager.AddListener<GetUserDataResult>
                        (PlayFabManager.RESPONSE_EVENT.GetUserDataResult, GetUserDataResult);
	}
	
    void ClickInformation(GameObject go) {
        if (friend == null) {
            return;
        }

        RequestGetInformation();
    }

    void RequestGetInformation() {
        EventManager.Broadcast(LoadingUI.EVENT.SHOW);

        PlayFabData data = new PlayFabData();
        data.Kind = PlayFabData.KIND.Get_Friends;
        data.Key = "PlayfabId";
        data.Data = friend.PlayFabId;

        PlayFabManager.Instance.RequestGetUserData(data);
    }

    void GetUserDataResult(GetUserDataResult result) {
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);

        if (!gameObject.activeInHierarchy) {
            return;
        }

        if (!(result.CustomData is PlayFabData)) {
            return;
        }

        PlayFabData data = (PlayFabData)result.CustomData;

        if (data.Data != friend.PlayFabId) {
            return;
        }

        if (data.Kind == PlayFabData.KIND.Get_Friends &&
            result.Data.ContainsKey(KiwiDefines.SaveKey)) {
            string value = result.Data[KiwiDefines.SaveKey].Value;

            SaveData saveData = JsonReader.Deserialize<SaveData>(value);
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_FRIENDS_INFO, saveData);
        }
    }

	void ClickAccept(GameObject go) {
        // When not logged in, the tap is ignored, with no click sound.
        if (!PlayFabManager.Instance.IsLogin) {
            return;
        }

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        // A null friend list blocks accepting.
        if (PlayFabCenter.friendsList == null) {
            return;
        }

        // 100 is the same cap the request list's count label shows. At or above it, a notice pops
        // up and the request stays in the list.
        if (PlayFabCenter.friendsList.Count >= 100) {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, 
                    KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Friends_Full));
            return;
        }

        // The add is sent before the removal, and neither call waits for the other's result.
        PlayFabManager.Instance.RequestAddFriend(friend.PlayFabId);
        RemoveFriend();
    }

    void ClickRemove(GameObject go) {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        RemoveFriend();
    }

    void RemoveFriend() {
        // The loading shown here is hidden by RequestFriendsListUI when the removal response
        // arrives.
        EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        PlayFabManager.Instance.RequestSendAddFriendRemove(friend.PlayFabId);

        // Removing the request locally lets the list redraw at once, before the server replies.
        PlayFabCenter.requestFriendsList.FriendList.Remove(friend);

        EventManager.Broadcast(AlarmUI.EVENT.UPDATE);
        EventManager.Broadcast(RequestFriendsListUI.EVENT.UPDATE);
    }
    public void UpdateUI(PlayfabRequestAddFriendInfo friend) {
        if (friend == null) {
            return;
        }

        this.friend = friend;
        
        lb_id.text = friend.PlayFabId;
        lb_display_name.text = friend.DisplayName;

        if (string.IsNullOrEmpty(friend.DisplayName)) {
            lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
        }
    }
}
