/*
 * Shows the player's friends from the shared PlayFabCenter.friendsList in a list view, one
 * FriendItem per row, along with a count label, a bonus label and an empty-list preview. UpdateUI
 * schedules a refresh that binds the row and count callbacks, initialises the list, resets the
 * scroll view and rewrites the labels. The labels are also rewritten on each localisation event. A
 * successful add hides the loading UI and requests the friends list again, and a failed add only
 * hides it. The invite button copies share text, confirms this in a popup and shares the text with
 * an image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;


public class MyFriendsListUI : MonoBehaviour
{
    public GameObject btn_addfriend;
	public GameObject btn_invite;
	public GameObject go_preview;
	public UIScrollView sv;
	public UILabel lb_friend_count, lb_friend_hp;
    public CUIListView m_ListView = null;
    List<RankItem> rankList = new List<RankItem>();

    void Start()
    {
        if (m_ListView.m_Scrollbar != null)
        {
            m_ListView.m_Scrollbar.gameObject.SetActive(false);
        }
        UIEventListener.Get(btn_addfriend).onClick = OnPopupAddFriend;
		UIEventListener.Get(btn_invite).onClick = OnPopupInvite;
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.AddFriendSuccess, AddFriendSuccess);
        EventManager.AddListener<PlayFabErrorCode>(PlayFabManager.RESPONSE_EVENT.AddFriendFail, AddFriendFail);
		UpdateText();
        EventManager.AddListener(GlobalOption.Event.Localize, UpdateText);
		// The preview shows only while the list is empty, as UpdateText set it.
		go_preview.SetActive(GetListCount() == 0);
    }

    void AddFriendSuccess()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		PlayFabManager.Instance.RequestGetFriendsList();
	}

    void AddFriendFail(PlayFabErrorCode error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
	}

    public void UpdateUI()
    {
        SettingScroll();
    }

	void UpdateText()
	{
        go_preview.SetActive(GetListCount() == 0);
		// Both labels are derived from the friend count: with 7 friends they read "7/100" and the
		// localised effect text followed by "+7%".
		lb_friend_count.text = string.Format("{0}/100", GetListCount());
        string str = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Friends_Effect);
        lb_friend_hp.text = string.Format("{0} +{1}%", str, GetListCount());
	}

    void OnPopupInvite(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        string str = KiwiDefines.ShareText();
        ClipBoard.ExportString(str);
        string confirm_str = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Coupon_Message);
        KiwiDefines.Popup(NoticePopup.TYPE.Confirm, confirm_str);

        // share with image
        Texture2D tex = Resources.Load<Texture2D>("Images/promotion");
        Kiwi_Common.Instance.SharePhoto(tex, str);
	}

    void OnPopupAddFriend(GameObject go)
    {
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.ADD_FRIEND);
	}

    void BackMenu(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LOBBY);
    }

    void SettingScroll()
    {
        // Inactive objects cannot start coroutines, so a hidden list is not refreshed here.
        if (!gameObject.activeInHierarchy)
            return;
        StartCoroutine(IE_Refresh());
    }

    IEnumerator IE_Refresh()
    {
        yield return null;
        yield return new WaitForEndOfFrame();
        m_ListView.OnUpdateItem = (index, go) =>
        {
            OnUpdateItem(index, go);
        };
        m_ListView.OnGetItemCount = () =>
        {
            return GetListCount();
        };
        m_ListView.Init();
        sv.ResetPosition();
        // The labels are rewritten after Init so the count and the preview match the list just
        // bound.
        UpdateText();
    }

    int GetListCount()
    {
        if (PlayFabCenter.friendsList == null)
        {
            return 0;
        }
        return PlayFabCenter.friendsList.Count;
    }

    void UpdateRank()
    {
        rankList.Clear();
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        FriendItem item = go.GetComponent<FriendItem>();
        // index comes from the list view and is expected to stay below GetListCount.
        item.UpdateUI(PlayFabCenter.friendsList[index]);
    }
}
