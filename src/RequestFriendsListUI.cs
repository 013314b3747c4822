/*
 * Shows the pending friend requests cached in PlayFabCenter in a recycled list view, with a count
 * label and an empty-state preview. UpdateUI runs on its own update event, after a removal
 * response and after friend data changes. It refreshes the count and starts a coroutine that
 * rebinds the list view once the frame ends. The list view takes its row count from GetListCount
 * and fills each row through OnUpdateItem.
 */
using UnityEngine;
using System.Collections;
using PlayFab.ClientModels;

public class RequestFriendsListUI : MonoBehaviour {
	public enum EVENT
	{
        UPDATE,
	}
	
	public GameObject go_preview;
	public UILabel lb_friend_count;
	public UIScrollView sv;
    public CUIListView m_ListView;
	
    void Awake() {
        // 스크롤뷰 Show/Hide설정을 안하면 ScrollViewShowNgHide error 발생
        if (m_ListView.m_Scrollbar != null) {
            m_ListView.m_Scrollbar.gameObject.SetActive(false);
        }
    }

	void Start () {
        // The preview starts visible until the first refresh decides whether the list is empty.
        go_preview.SetActive(true);
        EventManager.AddListener(EVENT.UPDATE, UpdateUI);
        EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.ResponseSendAddFriendRemove, 
                                                                                ResponseSendAddFriendRemove);
        EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.ResponseUpdateUserDataForFriends,
                                                                                ResponseUpdateUserDataForFriends);
	}

    void ResponseSendAddFriendRemove() {
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        UpdateUI();
    }

    void ResponseUpdateUserDataForFriends() {
        UpdateUI();
    }

    public void UpdateUI() {
		// The count is first reset to 0/100, so the label still shows an empty count when no
		// request data exists.
		lb_friend_count.text = string.Format("{0}/{1}", 0, 100);

        if (PlayFabCenter.requestFriendsList == null) {
            return;
        }

        if (PlayFabCenter.requestFriendsList.FriendList == null) {
            return;
        }

        SettingScroll();
        lb_friend_count.text = string.Format("{0}/{1}", GetListCount(), 100);
    }
	
	void SettingScroll() {
        // StartCoroutine cannot run on an inactive object, so a refresh requested while hidden is
        // dropped.
        if (!gameObject.activeInHierarchy) {
            return;
        }

        StartCoroutine(IE_Refresh());
	}
	
	IEnumerator IE_Refresh() {
		// Waits one frame and then the end of the next frame so layout has settled before the list
		// is built and the scroll position is reset.
		yield return null;
		yield return new WaitForEndOfFrame();
		
		if (gameObject.activeInHierarchy) {
            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = GetListCount;
            m_ListView.Init();

            sv.ResetPosition();
		}
		
		// The preview is toggled even if the object went inactive during the wait.
		go_preview.SetActive(GetListCount() == 0);
	}
	
    int GetListCount() {
        if (PlayFabCenter.requestFriendsList == null) {
            return 0;
        }

        if (PlayFabCenter.requestFriendsList.FriendList == null) {
            return 0;
        }

        return PlayFabCenter.requestFriendsList.FriendList.Count;
    }

    public void OnUpdateItem(int index, GameObject go) {
        if (PlayFabCenter.requestFriendsList == null) {
            return;
        }

        if (PlayFabCenter.requestFriendsList.FriendList == null) {
            return;
        }

        RequestFriendItem item = go.GetComponent<RequestFriendItem>();
        // The list view supplies the index, and GetListCount bounds it.
        item.UpdateUI(PlayFabCenter.requestFriendsList.FriendList[index]);
    }
}
