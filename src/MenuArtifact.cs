/*
 * Drives the artifact screen, where every item in itemList reports its selection back to
 * SelectArtifact, which fills the detail panel and moves the highlight onto that item. Start
 * selects the first item whose data is null, or the first item if every item has data. The star
 * label shows the sum of Grade over items that have data, and it is recomputed each time the
 * UPDATE event fires.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

public class MenuArtifact : MenuBase
{
    public GameObject btn_back;
    public UILabel lb_star_count;
    public ArtifactSubUI subUI;
    public GameObject selectUI;

	public List<ArtifactItem> itemList = new List<ArtifactItem>();

    public override void Open()
    {
        base.Open();
    }

    private void Start()
    {
        UIEventListener.Get(btn_back).onClick = GoLobby;

        // -1 means no item without data has been found yet.
        int first = -1;

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SelectAction = SelectArtifact;

            if (itemList[i].data == null && first == -1)
            {
                first = i;
            }
        }

        if (first == -1)
        {
            first = 0;
        }

        SelectArtifact(itemList[first]);

        EventManager.AddListener(EVENT.UPDATE, UpdateUI);
        UpdateUI();
    }

    void UpdateUI()
    {
        int count = 0;

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].data != null)
            {
                // Only items with data count, so owned items of grade 3 and 2 show 5.
                count += itemList[i].base_data.Grade;
            }
        }

        lb_star_count.text = string.Format("{0}", count);
    }

    void SelectArtifact(ArtifactItem item)
    {
        subUI.SetUI(item);
        selectUI.transform.position = item.gameObject.transform.position;
    }

    private void GoLobby(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LOBBY);
    }

    public enum EVENT
    {
        UPDATE,
    }
}
