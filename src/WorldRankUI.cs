/*
 * Fills a CUIListView with the world leaderboard from PlayFabCenter.topScoreList and shows the
 * player's own rank. UpdateUI hides the placeholder and starts IE_Refresh. After a frame,
 * IE_Refresh wires the list callbacks, rebuilds the list and calls OnMyRank. OnMyRank fills
 * MyRankUI, scrolls to the player's row and opens a ranking guide once. While currentScoreList is
 * null, OnMyRank requests it from PlayFabManager instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;

//스탯창 내의 월드 랭킹 UI
public class WorldRankUI : MonoBehaviour {

	public GameObject goPreview;
	public UIScrollView sv;
	public MyRankUI myRankUI;

	public CUIListView m_ListView;
	
	PlayerLeaderboardEntry my_entry;

	void Awake(){
		if (m_ListView.m_Scrollbar != null) {
			m_ListView.m_Scrollbar.gameObject.SetActive (false);
		}
		goPreview.SetActive (true);
	}

	public void UpdateUI(){

		if (PlayFabCenter.topScoreList == null)
			return;

		if (PlayFabCenter.topScoreList.Count > 0)
        {
            goPreview.SetActive(false);
        }

        PlayFabCenter.topScore_update = false;

        SettingScroll();
    }

    void OnMyRank()
    {
        if(PlayFabCenter.currentScoreList == null)
        {
            PlayFabManager.Instance.RequestGetLeaderboardAroundCurrentUser(KiwiDefines.TopScore, 1);
            return;
        }

        if (PlayFabCenter.currentScoreList.Count > 0)
        {
            myRankUI.UpdateUI(PlayFabCenter.currentScoreList[0]);
            my_entry = PlayFabCenter.topScoreList.Find(PlayerLeaderboardEntry => PlayerLeaderboardEntry.PlayFabId == PlayFabManager.Instance.PlayFabId);
            if (my_entry != null)
            {
                // Position is zero-based, so the top entry shows as rank 1.
                myRankUI.SetRank(my_entry.Position + 1);
            }
            GoFocusMe();
        }

        int isFirst = PlayerPrefs.GetInt("RankGuide", 0);
        // The RankGuide flag in PlayerPrefs makes the guide popup open only the first time.
        if (isFirst == 0)
        {
            PlayerPrefs.SetInt("RankGuide", 1);
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.GUIDE_RANKING);
        }
    }

	void SettingScroll(){

		if (!gameObject.activeInHierarchy)
			return;
        
         StartCoroutine(IE_Refresh());

	}

    IEnumerator IE_Refresh()
    {
        // Waits one frame, then until the end of that frame, before touching the list.
        yield return null;
        yield return new WaitForEndOfFrame();
        my_entry = null;

        if (gameObject.activeInHierarchy)
        { 
            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = GetListCount;
            m_ListView.Init();

            sv.ResetPosition();
        }
        OnMyRank();

    }

    void GoFocusMe()
    {
        if (m_ListView == null)
            return;

        if (my_entry == null)
            return;

        // OnUpdateItem is set only in IE_Refresh, so this skips focusing until the list has been
        // wired.
        if (m_ListView.OnUpdateItem == null)
            return;


        m_ListView.SetFocus(my_entry.Position);
    }

    int GetListCount()
    {
        if (PlayFabCenter.topScoreList == null)
            return 0;

        return PlayFabCenter.topScoreList.Count;
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        var item = go.GetComponent<RankItem>();
        item.kind = RankItem.KIND.WORLD;
        item.UpdateUI(PlayFabCenter.topScoreList[index]);
    }
}
