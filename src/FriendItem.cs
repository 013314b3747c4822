/*
 * Drives one row of the friends list: UpdateUI stores a FriendInfo and fills the name and tag
 * labels, and the row's three buttons act on that stored friend. The information button shows the
 * loading UI and sends a user-data request tagged with a PlayFabData carrying the friend's id.
 * Every row listens for the shared GetUserDataResult event, so each row matches the returned tag
 * against its own friend before decoding the save JSON and broadcasting it for the info popup.
 * Removing asks for confirmation first and sends the request only after that.
 */
using UnityEngine;
using PlayFab.ClientModels;
using JsonFx.Json;


public class FriendItem : MonoBehaviour
{
	public UILabel lb_display_name;
	public UILabel lb_tag;
    public GameObject btn_tag;
    public GameObject btn_remove;
    public GameObject btn_information;

    /// <summary>
    /// Null until UpdateUI runs with a non-null friend; the click and tag handlers rely on it being
    /// set.
    /// </summary>
    public FriendInfo friend { get; set; }

    void Start()
	{
        UIEventListener.Get(btn_tag).onClick = ClickTag;
        UIEventListener.Get(btn_remove).onClick = ClickRemove;
        UIEventListener.Get(btn_information).onClick = ClickInformation;
        EventManager.AddListener(GlobalOption.Event.Localize, UpdateTag);
        EventManager.AddListener<GetUserDataResult>(PlayFabManager.RESPONSE_EVENT.GetUserDataResult, GetUserDataResult);
    }

	void ClickInformation(GameObject go)
	{
        RequestGetInformation();
	}

    void RequestGetInformation()
	{
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        PlayFabData data = new PlayFabData();
		data.Kind = PlayFabData.KIND.Get_Friends;
		data.Key = "PlayfabId";
        data.Data = friend.FriendPlayFabId;
		PlayFabManager.Instance.RequestGetUserData(data);
	}

    void GetUserDataResult(GetUserDataResult result)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		// Hiding happens before any filter, so every listening row hides the loading UI, whichever
		// row sent the request.
		if (!gameObject.activeInHierarchy)
			return;
        if (result.CustomData is PlayFabData == false)
			return;
		// custom 和 request 一樣，代表是同一筆
		PlayFabData playFabdata = (PlayFabData)result.CustomData;
		if (playFabdata.Data != friend.FriendPlayFabId)
			return;
		// 好友
		if (playFabdata.Kind == PlayFabData.KIND.Get_Friends)
		{
            // A friend with no stored save entry gets no popup, so the loading UI closes with
            // nothing shown.
            if (result.Data.ContainsKey(KiwiDefines.SaveKey))
            {
                string saveJson = result.Data[KiwiDefines.SaveKey].Value;
                SaveData data = JsonReader.Deserialize<SaveData>(saveJson);
                EventManager.Broadcast<SaveData>(LobbyManager.EVENT.POPUP_FRIENDS_INFO, data);
            }
		}
	}

	void ClickTag(GameObject go)
	{
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        if (friend == null)
            return;
		EventManager.Broadcast(LobbyManager.EVENT.TAG_FRIEND, friend.FriendPlayFabId);
	}

    void ClickRemove(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		NoticeInfo popup = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Friends_Remove_Popup));
        popup.YesFunction = RequestRemoveFriend;
	}

	void RequestRemoveFriend(object obj)
	{
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        PlayFabManager.Instance.RequestRemoveFriend(friend.FriendPlayFabId);
	}

    public void UpdateUI(FriendInfo friend)
	{
        if (friend == null)
            return;
        this.friend = friend;
        lb_display_name.text = friend.TitleDisplayName;
        if (string.IsNullOrEmpty(friend.TitleDisplayName))
        {
            lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
        }
        UpdateTag();
	}

    void UpdateTag()
    {
        if (friend == null)
            return;
        if (friend.Tags != null && friend.Tags.Count > 0)
        {
            // Only the first tag is shown: with tags ["a","b"] the label reads "a", and a null or
            // empty list clears the label.
            lb_tag.text = friend.Tags[0];
        }
        else
        {
            lb_tag.text = string.Empty;
        }
    }
}
