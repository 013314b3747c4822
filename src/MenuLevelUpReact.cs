/*
 * Plays the waiting animation between paying for a level-up and its result. Open copies fairyKind
 * from MenuLevelUp, reads the level data and deducts LevelPrice from the stars. It then starts
 * IE_React, which plays an effect one frame later, waits three seconds, and then waits for the
 * bouncing slider to land back on the stored exp before it opens the Result menu. Update keeps the
 * slider swinging between the stored exp and full, faster each pass. The 10x and auto toggles
 * write straight to MenuLevelUp's static options.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuLevelUpReact : MenuBase
{
    public FairyUI fairyUI;
    public PetUI petUI;
    public UILabel lb_chance;
    public UISlider sliderExp;
    public UIToggle tg_10x;
    public UIToggle tg_auto;
    public GameObject effect_depth1;
    /// <summary>
    /// Set by UpdateUI to whichever panel is visible; IE_React reads it only after yielding a
    /// frame, by which time Open has run UpdateUI.
    /// </summary>
    GameObject effect_pos;
    EffectObject eff_obj;

    FairyBase currentData;
    KiwiDefines.FAIRY_KIND fairyKind;
    int level_max;

    /// <summary>
    /// min is the stored exp as a slider fraction, set in UpdateUI; max is a full bar.
    /// </summary>
    private float min = 0f;
    private float max = 1f;
    /// <summary>
    /// speed grows by deltaTime each frame and time grows by deltaTime times speed, so each sweep
    /// is shorter than the one before.
    /// </summary>
    private float speed = 0f;
    private float time = 0f;
    private int dir = 1;

    private void Start()
    {
        UIEventListener.Get(tg_10x.gameObject).onClick = Click10x;
        UIEventListener.Get(tg_auto.gameObject).onClick = ClickAuto;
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

    private void OnDisable()
    {
        StopCoroutine(IE_React());
    }

    public override void Open()
    {
        base.Open();
        fairyKind = MenuLevelUp.fairyKind;
        level_max = UserData.Instance.GetFairyLevelMax(fairyKind);
        currentData = UserData.Instance.GetFairyBase(fairyKind);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.LevelUpReact);
        // The cost is paid here, before the Result menu rolls, so it is spent whether the attempt
        // succeeds or fails.
        UserData.Instance.star -= currentData.LevelPrice;

        SetOption();
        UpdateUI();
        StartCoroutine(IE_React());

        speed = 0f;
        time = 0f;

        KiwiDefines.isEffect = true;
    }

    void SetOption()
    {
        tg_auto.value = MenuLevelUp.isAuto;
        tg_10x.value = MenuLevelUp.is10x;
    }

    void UpdateUI()
    {
        if (currentData == null)
            return;

        fairyUI.gameObject.SetActive(fairyKind == KiwiDefines.FAIRY_KIND.Fairy);
        petUI.gameObject.SetActive(fairyKind != KiwiDefines.FAIRY_KIND.Fairy);

        if (fairyKind == KiwiDefines.FAIRY_KIND.Fairy)
        {
            fairyUI.UpdateUI(currentData);
            effect_pos = fairyUI.gameObject;
        }
        else
        {
            petUI.UpdateUI(fairyKind);
            effect_pos = petUI.gameObject;
        }

        sliderExp.value = UserData.Instance.GetFairyExp(fairyKind) / 100f;

        min = UserData.Instance.GetFairyExp(fairyKind) / 100f;

		if( level_max > currentData.Level )
		{
			float gauge = 0;
			
			if( (sliderExp.value*100f) + currentData.Chance >= 100f && currentData.Level > 1 )
			{
				gauge = 100f - currentData.Chance;
                lb_chance.text = string.Format("[A18FCD]{0} : {1}%[-][E58548](+{2}%)[-]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_LevelUp_Growth_Ratio), currentData.Chance, gauge);
			}
			else
			{
				gauge = sliderExp.value*100f;
                lb_chance.text = string.Format("[A18FCD]{0} : {1}%[-]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_LevelUp_Growth_Ratio), currentData.Chance);
			}
		}
    }
	
	void Update()
	{
		speed += Time.deltaTime;
		
		time += Time.deltaTime * speed;
		
		// time is clamped to 1, and that same frame it is reset to 0 and the direction flips.
		if( time >= 1f )
		{
			time = 1f;
		}
		
		if( time == 1f )
		{
			time = 0f;
			
			if( dir == 1 )
			{
				dir = -1;
			}
			else
			{
				dir = 1;
			}
		}
		
		// Right after a downward sweep ends, dir becomes 1 with time 0, so Lerp(min, max, 0) sets
		// the slider exactly to min; IE_React waits for that moment.
		if( dir == 1 )
		{
			sliderExp.value = Mathf.Lerp(min,max,time);
		}
		else
		{
			sliderExp.value = Mathf.Lerp(max,min,time);
		}
	}

    IEnumerator IE_React()
    {
        yield return null;
        // Broadcasting after Open deducted the stars lets the star display show the new balance.
        eff_obj = EffectManager.Instance.Play(EffectManager.NAME.LEVEL_UP_REACT, effect_pos.transform.position, effect_depth1, RenderQueueModifier.renderType.front, false);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
        EventManager.Broadcast(StarGemUI.EVENT.UPDATE);

        yield return new WaitForSeconds(3f);

        // Holds the result until a downward sweep has landed on min, so the bar ends at the stored
        // exp.
        while (sliderExp.value != min)
        {
            yield return null;
        }

        if (eff_obj != null)
            eff_obj.StopEmit();

        GoResult();
    }

    void GoResult()
    {
        // Clears the flag that Open set.
        KiwiDefines.isEffect = false;
        EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LEVELUP_RESULT);
    }
}
