/*
 * Shows the friends score ranking in a list view, filling each row from the shared
 * PlayFabCenter.friendsScoreList. Awake hides the scrollbar and shows the preview. UpdateUI hides
 * the preview once scores exist, clears the shared update flag and schedules a refresh that binds
 * the row and count callbacks to the list before initialising it. The invite button copies share
 * text to the clipboard, confirms this in a popup and shares the text with a bundled image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendsRankUI : MonoBehaviour
{
    public GameObject goPreview;
    public GameObject btn_invite;
    public UIScrollView sv;
    public CUIListView m_ListView = null;

    void Awake()
    {
        if (m_ListView.m_Scrollbar != null)
        {
            m_ListView.m_Scrollbar.gameObject.SetActive(false);
        }

        goPreview.SetActive(true);
    }

    void Start()
    {
        UIEventListener.Get(btn_invite).onClick = ClickInviteFriends;
    }

    void ClickInviteFriends(GameObject go)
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
        EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.ADD_FRIEND);
    }

    public void UpdateUI()
    {
        if (PlayFabCenter.friendsScoreList == null)
            return;
        // The preview is hidden here but never shown again, so a list that becomes empty after
        // holding scores keeps the preview hidden.
        if (PlayFabCenter.friendsScoreList.Count > 0)
        {
            goPreview.SetActive(false);
        }
        PlayFabCenter.friendsScore_update = false;
        SettingScroll();
    }

    void SettingScroll()
    {
        if (!gameObject.activeInHierarchy)
            return;
        StartCoroutine(IE_Refresh());
    }

    IEnumerator IE_Refresh()
    {
        // Binding waits one frame and then to the end of that frame; the active check is repeated
        // because the object may have been deactivated during the wait.
        yield return null;
        yield return new WaitForEndOfFrame();
        if (gameObject.activeInHierarchy)
        {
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
        }
    }

    int GetListCount()
    {
        if (PlayFabCenter.friendsScoreList == null)
        {
            return 0;
        }
        return PlayFabCenter.friendsScoreList.Count;
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        RankItem item = go.GetComponent<RankItem>();
        // The kind is set on each call, before the entry is handed to UpdateUI.
        item.kind = RankItem.KIND.FRIENDS;
        item.UpdateUI(PlayFabCenter.friendsScoreList[index]);
    }
}
