/*
 * Runs the level-up screen for a fairy or pet, chosen by the static fairyKind. Open reads the
 * level cap, base data and exp, then shows the price and chance while the level is below the cap,
 * and then restores the 10x and auto options. The options are static so that the LevelUp, React
 * and Result menus all read and write the same values. TryLevelUp checks the cap and the star
 * balance before it opens the React menu. With auto on and enough stars, a coroutine retries after
 * half a second, and the Result menu reopens this menu, so the steps repeat until auto is cleared
 * or stars run short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuLevelUp : MenuBase
{
    public GameObject btn_back;
    public GameObject btn_levelup;
    public GameObject go_active_growth;
    public GameObject go_complete_growth;
    public FairyUI fairyUI;
    public PetUI petUI;
    public UILabel lb_chance;
    public UILabel lb_price;
    public UISlider sliderExp;
    public UIToggle tg_10x;
    public UIToggle tg_auto;

    [HideInInspector]
    public static KiwiDefines.FAIRY_KIND fairyKind = KiwiDefines.FAIRY_KIND.Fairy;
    public static bool isAuto = false;
    public static bool is10x = false;
    
    /// <summary>
    /// Set by UpdateUI; SetOption and TryLevelUp read it, so UpdateUI must run first, as it does in
    /// Open.
    /// </summary>
    FairyBase currentData;
    int level_max;

    public override void Open()
    {
        base.Open();
        UpdateUI();
        SetOption();
    }

    void SetOption()
    {
        // The 10x option is switched off once no 10x item remains, for example after the last one
        // was spent.
        if (UserData.Instance.item_10x <= 0)
            is10x = false;

        tg_10x.value = is10x;
        tg_auto.value = isAuto;

        if (isAuto)
        {
            if (UserData.Instance.star >= currentData.LevelPrice)
                StartCoroutine(IE_Auto());
        }
    }

    private void OnDisable()
    {
        StopCoroutine(IE_Auto());
    }

    IEnumerator IE_Auto()
    {
        // After the wait it retries only if auto is still on, because the toggle, back button or
        // backspace may have cleared it.
        yield return new WaitForSeconds(0.5f);

        if (isAuto)
            TryLevelUp(null);
    }

    void UpdateUI()
    {
        level_max = UserData.Instance.GetFairyLevelMax(fairyKind);
        currentData = UserData.Instance.GetFairyBase(fairyKind);
        // Exp is divided by 100 to fit the slider's 0–1 range, so 40 exp shows as 0.4.
        sliderExp.value = UserData.Instance.GetFairyExp(fairyKind) / 100f;

        if (currentData == null)
            return;

        // Exactly one of the two growth objects is active: the active one below the cap, the
        // complete one at or above it.
        go_active_growth.SetActive(level_max > currentData.Level);
        go_complete_growth.SetActive(level_max <= currentData.Level);

        if (level_max > currentData.Level)
        {
            lb_price.text = string.Format("{0}", Defines.ReplacePrice(currentData.LevelPrice));
            float gauge = 0;

            // When exp plus chance reaches 100 above level 1, the label adds the bonus 100 minus
            // chance; exp 70 and chance 40 give 110, shown as 40% (+60%).
            if ((sliderExp.value * 100f) + currentData.Chance >= 100f && currentData.Level > 1)
            {
                gauge = 100f - currentData.Chance;
                lb_chance.text = string.Format("[A18FCD]{0} : {1}%[-][E58548](+{2}%)[-]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_LevelUp_Growth_Ratio), currentData.Chance, gauge);
            }
            else
            {
                gauge = sliderExp.value * 100f;
                lb_chance.text = string.Format("[A18FCD]{0} : {1}%[-]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_LevelUp_Growth_Ratio), currentData.Chance);
            }

            btn_levelup.SetActive(true);
        }

        // The fairy panel is used only for the Fairy kind, and the pet panel for any other kind.
        fairyUI.gameObject.SetActive(fairyKind == KiwiDefines.FAIRY_KIND.Fairy);
        petUI.gameObject.SetActive(fairyKind != KiwiDefines.FAIRY_KIND.Fairy);

        if (fairyKind == KiwiDefines.FAIRY_KIND.Fairy)
        {
            fairyUI.UpdateUI(currentData);
        }
        else
        {
            petUI.UpdateUI(fairyKind);
        }
    }

    void Start()
    {
        UIEventListener.Get(btn_back).onClick = GoBackMenu;
        UIEventListener.Get(btn_levelup).onClick = TryLevelUp;
        UIEventListener.Get(tg_10x.gameObject).onClick = Click10x;
        UIEventListener.Get(tg_auto.gameObject).onClick = ClickAuto;

        EventManager.AddListener(LobbyManager.EVENT.MENU_BACKSPACE, CloseMenu);
    }

    void CloseMenu()
    {
        // Backspace clears auto, which stops the retry loop across the three menus.
        isAuto = false;
    }

    void Click10x(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        if (UserData.Instance.item_10x <= 0)
        {
            is10x = false;
            tg_10x.value = false;
        }
        else
        {
            is10x = tg_10x.value;
        }
    }

    void ClickAuto(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        isAuto = tg_auto.value;
    }

    void GoBackMenu(GameObject go)
    {
        isAuto = false;

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    void TryLevelUp(GameObject go)
    {
        // At or above the cap, nothing happens.
        if (level_max <= currentData.Level)
            return;

        // Short on stars: plays the cancel sound, broadcasts the star punch event and shows a
        // notice, and nothing is spent.
        if (UserData.Instance.star < currentData.LevelPrice)
        {
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
            EventManager.Broadcast(StarGemUI.EVENT.PUNCH_STAR);
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_FAST_NOTICE, KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Popup_WantStar));
        }
        else
        {
            // Stars are not deducted here; the React menu subtracts LevelPrice when it opens.
            if (is10x)
            {
                UserData.Instance.item_10x--;
                // Time scale stays at 10 through the React animation until the Result menu sets it
                // back to 1.
                Time.timeScale = 10f;
                EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP_REACT);
            }
            else
            {
                EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP_REACT);
            }
        }
    }
}
