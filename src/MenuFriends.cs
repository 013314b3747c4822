/*
 * Runs the friends screen, which has two toggle tabs: a friends list and a list of friend
 * requests. Open asks PlayFab for user data every time, and for the friends list only when logged
 * in, showing the loading overlay while it waits. Each response calls UpdateToggle. The
 * friends-list response also hides the overlay and triggers an achievement update. UpdateToggle
 * turns each panel on or off to match its toggle and refreshes only the visible one.
 */
using UnityEngine;
using PlayFab.ClientModels;

public class MenuFriends : MenuBase
{
    public GameObject btn_back;

    public MyFriendsListUI myfriend;
    public RequestFriendsListUI request_friend;

    public UIToggle tg_myfriend;
    public UIToggle tg_request_friend;

    private void Awake()
    {
        UIEventListener.Get(btn_back).onClick = BackMenu;
        UIEventListener.Get(tg_myfriend.gameObject).onClick = ClickToggle;
        UIEventListener.Get(tg_request_friend.gameObject).onClick = ClickToggle;

        EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetFriendsList, ResponseGetFriendsList);
        EventManager.AddListener<GetUserDataResult>(PlayFabManager.RESPONSE_EVENT.GetUserDataResult, ResponseGetUserData);
    }

    void ResponseGetUserData(GetUserDataResult result)
    {
        UpdateToggle();
    }

    public override void Open()
    {
        base.Open();
        RequestGetFriendsList();
        PlayFabManager.Instance.RequestGetUserData(null);
    }

    void RequestGetFriendsList()
    {
        // With no login, no request is sent and no SHOW is broadcast, so no HIDE has to follow.
        if (!PlayFabManager.Instance.IsLogin)
            return;

        EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        PlayFabManager.Instance.RequestGetFriendsList();
    }

    void ResponseGetFriendsList()
    {
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);
        UpdateToggle();
    }

    private void BackMenu(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LOBBY);
    }

    void Start()
    {
        // Starts on the friends tab, and UpdateToggle then shows its panel.
        tg_myfriend.value = true;

        UpdateToggle();
    }

    void ClickToggle(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        UpdateToggle();
    }

    void UpdateToggle()
    {
        myfriend.gameObject.SetActive(tg_myfriend.value);
        request_friend.gameObject.SetActive(tg_request_friend.value);

        // If both toggles were on, only the friends list would be refreshed.
        if (tg_myfriend.value)
        {
            myfriend.UpdateUI();
        }
        else if (tg_request_friend.value)
        {
            request_friend.UpdateUI();
        }
    }
}
