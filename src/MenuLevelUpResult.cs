/*
 * Resolves and shows the outcome of a level-up attempt. Open sets the time scale back to 1, reads
 * the level data, rolls in LevelUp and then restores the options. A success raises the level by
 * one and resets stored exp to 0. A failure adds the chance to stored exp. Either way the user
 * data is saved. Update animates the slider from exp_old to exp whenever ChangeSlide resets time.
 * With auto on and enough stars, IE_Auto reopens the LevelUp menu after 2 seconds on success or 1
 * second on failure.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

public class MenuLevelUpResult : MenuBase
{
    public GameObject btn_back;
    public GameObject btn_ok;
    public GameObject btn_share;

    public GameObject go_success;
    public GameObject go_failure;
    public UILabel lb_chance;
    public FairyUI fairyUI;
    public PetUI petUI;

    public UISlider sliderExp;
    public UIToggle tg_10x;
    public UIToggle tg_auto;

    FairyBase currentData;
    KiwiDefines.FAIRY_KIND fairyKind;
    int level_max;
    /// <summary>
    /// exp_old and exp are the start and target of the slider animation, in exp units that are
    /// divided by 100 for the slider; time is its progress from 0 to 1.
    /// </summary>
    float exp_old;
    float exp;
    float time;
    bool isSuccess = false;

    public override void Open()
    {
        base.Open();
        // Undoes the 10x time scale set by MenuLevelUp.
        Time.timeScale = 1f;
        fairyKind = MenuLevelUp.fairyKind;

        go_success.SetActive(false);
        go_failure.SetActive(false);

        UpdateUI();
        // UpdateUI must run before LevelUp, because LevelUp uses the currentData, level_max and
        // exp it loads.
        LevelUp();
        SetOption();
    }

    void SetOption()
    {
        tg_10x.value = MenuLevelUp.is10x;
        tg_auto.value = MenuLevelUp.isAuto;

        if (MenuLevelUp.isAuto)
        {
            // After a success this compares stars with the new level's price, because
            // LevelUpSuccess reloaded currentData.
            if (UserData.Instance.star >= currentData.LevelPrice)
                StartCoroutine(IE_Auto());
        }
    }

    IEnumerator IE_Auto()
    {
        if (isSuccess)
        {
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        if (MenuLevelUp.isAuto)
            GoLevelUP(null);
    }

    private void OnDisable()
    {
        StopCoroutine(IE_Auto());
        EffectManager.Instance.StopAll();
    }

    void Start()
    {
        UIEventListener.Get(btn_back).onClick = GoBackMenu;
        UIEventListener.Get(btn_ok).onClick = GoLevelUP;
        UIEventListener.Get(btn_share).onClick = ShareScreen;
        UIEventListener.Get(tg_10x.gameObject).onClick = Click10x;
        UIEventListener.Get(tg_auto.gameObject).onClick = ClickAuto;

        EventManager.AddListener(LobbyManager.EVENT.MENU_BACKSPACE, CloseMenu);
    }

    void CloseMenu()
    {
        MenuLevelUp.isAuto = false;
    }

    void Click10x(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        if (UserData.Instance.item_10x <= 0)
        {
            MenuLevelUp.is10x = false;
            tg_10x.value = false;
        }
        else
        {
            MenuLevelUp.is10x = tg_10x.value;
        }
    }

    void ClickAuto(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        MenuLevelUp.isAuto = tg_auto.value;
    }

    void ShareScreen(GameObject go)
    {
        // Sharing is ignored while the auto toggle is on.
        if (tg_auto.value)
            return;

        Kiwi_Common.Instance.ShareFullScreen(KiwiDefines.ShareText());
    }

    void GoLevelUP(GameObject go)
    {
        // At the cap, OK goes back instead, and GoBackMenu also clears auto, which ends the loop.
        if (currentData.Level >= level_max)
        {
            GoBackMenu(null);
        }
        else
        {
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
            EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP);
        }
    }

    void GoBackMenu(GameObject go)
    {
        MenuLevelUp.isAuto = false;

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    void LevelUp()
    {
        float roll = Random.Range(0f, 100f);
		// A roll at or under the chance succeeds; chance 25 succeeds for rolls up to 25. Stored
		// exp plus chance of 100 or more always succeeds, so exp 70 with chance 40 gives 110 and
		// succeeds whatever the roll.
		float sumPercent = (UserData.Instance.GetFairyExp(fairyKind) + currentData.Chance);

        if (roll <= currentData.Chance || sumPercent >= 100f)
        {
            LevelUpSuccess();
            EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);
        }
        else
        {
            LevelUpFail();
        }

        // Saved once after either branch.
        UserData.Instance.Save("Level UP", true);
    }

    void LevelUpFail()
    {
        isSuccess = false;
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.LevelUpFail);
        go_failure.SetActive(true);

        if (fairyKind == KiwiDefines.FAIRY_KIND.Fairy)
        {
            fairyUI.UpdateUI(currentData);
        }
        else
        {
            petUI.UpdateUI(fairyKind);
        }

        // exp still holds the value read in UpdateUI, so a failure with exp 30 and chance 20
        // stores 50 and the slider moves from 0.3 to 0.5.
        float v = exp + currentData.Chance;
        UserData.Instance.SetFairyEXP(fairyKind, v);

        exp = v;
        ChangeSlide();
    }

    void LevelUpSuccess()
    {
        isSuccess = true;

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.LevelUpSuccess);

        // Level and exp change only below the cap.
        if (level_max > currentData.Level)
        {
            int level = UserData.Instance.GetFairyLevel(fairyKind);
            UserData.Instance.SetFairyLevel(fairyKind, level + 1);
            UserData.Instance.SetFairyEXP(fairyKind, 0);

            // Stored exp is now 0, but the slider animates to a full bar rather than to empty.
            exp = 100f;
            ChangeSlide();
        }

        go_success.SetActive(true);
        // Reloads the base data so the panel and the later price check use the new level.
        currentData = UserData.Instance.GetFairyBase(fairyKind);

        if (fairyKind == KiwiDefines.FAIRY_KIND.Fairy)
        {
            fairyUI.UpdateUI(currentData);
            fairyUI.LevelUPEffect();
        }
        else
        {
            petUI.UpdateUI(fairyKind);
            petUI.LevelUPEffect();
        }
    }

    void ChangeSlide()
    {
        time = 0;
    }

    void UpdateUI()
    {
        level_max = UserData.Instance.GetFairyLevelMax(fairyKind);
        currentData = UserData.Instance.GetFairyBase(fairyKind);

        exp = exp_old = UserData.Instance.GetFairyExp(fairyKind);
        time = 1f;

        sliderExp.value = exp / 100f;

        fairyUI.gameObject.SetActive(fairyKind == KiwiDefines.FAIRY_KIND.Fairy);
        petUI.gameObject.SetActive(fairyKind != KiwiDefines.FAIRY_KIND.Fairy);

        if (level_max > currentData.Level)
        {
            lb_chance.text = string.Format("{0} : {1}%", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_LevelUp_Growth_Ratio), currentData.Chance);
        }
    }

    void Update()
    {
        // UpdateUI leaves time at 1, so nothing animates until ChangeSlide sets it to 0.
        if (time >= 1f)
            return;

        // Each frame adds twice Defines.timeScale to the progress, and the progress is clamped at
        // 1.
        time += Defines.timeScale * 2f;

        if (time > 1f)
            time = 1f;

        sliderExp.value = Mathf.Lerp(exp_old/100f, exp/100f, time);
    }
}
