using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    public enum POPUP_LIST {
        PAUSE, GUIDE, RESULT, ITEM_SELECT, REBIRTH, GAME_START
    }
    public enum EVENT {
        POPUP_OPEN, POPUP_CLOSE, POPUP_CLOSED, QUICK_QUIT, GAME_START, GO_NOTE
    }

    public GameObject gameMain;

    public PopupGameGuide popupGameGuide;
    public PopupPause popupPause;
    public PopupGameResult popupGameResult;
    public PopupItemSelect popupItemSelect;
    public PopupRebirth popupRebirth;
    public PopupGameStart popupGameStart;

    public GameObject btn_pause;
    public GameObject btn_guide;

    public GameController gameController;
    public NoteItemManager noteItemManager;
    public AutoController autoController;
    public ScoreUI scoreUI;
    public ComboUI comboUI;
    public FairyUI fairyUI;
    public TimerUI timerUI;
    public CloudTimerUI cloudTimerUI;
    public GameEffectController gameEffectController;

    bool isStart;
    bool isX5;
    bool isAuto;
    bool isBooster;

    public GameObject iconX5;
    public GameObject iconAuto;

    public UILabel lb_heal;

    List<APopup> OpenPopupList = new List<APopup>();
    ObscuredLong totalScore = 0;
    ObscuredInt rebirthPrice = 1;

    ObscuredFloat time_heal = 0.5f;
    private ObscuredFloat time_heal_default = 0.5f;
    ObscuredFloat time_max = 20f;
    ObscuredFloat poison_max = 3f;
    ObscuredFloat auto_time_max = 0.2f;
    ObscuredFloat cloud_time_max = 0.6f;
    ObscuredFloat fever_time_max = 5f;
    ObscuredInt item_X5 = 5;
    ObscuredBool item_rebirth = false;
    private float speed_auto = 1;
    private float speed_default = 1;
    public float GetGameTimeScale()
    {
        if (isBooster)
        {
            return 3;
        }
        if (autoController.tg_auto.value)
        {            
            return speed_auto;
        }
        return speed_default;
    }

    public static bool isPlaying = false;

    void Awake() {
        gameMain.SetActive(false);
        Time.timeScale = 1;
        Defines.timeScale = speed_default;

        if(Kiwi_Scene.Instance != null) {
            Kiwi_Scene.Instance.uiCamera.touchClickThreshold = 100;
            Kiwi_Scene.Instance.uiCamera.touchDragThreshold = 100;
        }

        popupPause.OnPause = OnPause;

        AddListener();
    }
    
    void AddListener() {
        EventManager.AddListener(AutoController.EVENT.AUTO_PLAY, TouchAuto);
        EventManager.AddListener<bool>(AutoController.EVENT.AUTO_STATUS, UpdateAuto);

        EventManager.AddListener<GameController.CONTROL>(GameController.EVENT.CONTROL, TouchControl);
        EventManager.AddListener<ItemSeed.TYPE>(NoteItemManager.EVENT.NOTE_GET, GetNoteItem);

        EventManager.AddListener(ComboUI.EVENT.FEVER_START, StartFever);
        EventManager.AddListener(ComboUI.EVENT.FEVER_STOP, StopFever);

        EventManager.AddListener(TimerUI.EVENT.TIME_END, TimeEnd);

        EventManager.AddListener(GameManager.EVENT.QUICK_QUIT, GameOver);
        EventManager.AddListener<GameManager.POPUP_LIST>(GameManager.EVENT.POPUP_OPEN, OpenPopup);
        EventManager.AddListener<APopup>(GameManager.EVENT.POPUP_CLOSE, ClosePopup);
        EventManager.AddListener<APopup>(GameManager.EVENT.POPUP_CLOSED, ClosedPopup);
        EventManager.AddListener(GameManager.EVENT.GAME_START, ReadyGame);

        UIEventListener.Get(btn_pause).onClick = ClickPause;
        UIEventListener.Get(btn_guide).onClick = ClickGuide;

        EventManager.AddListener("AskQuit", AskQuit);
        EventManager.AddListener("CancelQuit", CancelQuit);
    }

    // 오토 플레이와 상태를 변경할 때 처리
    void UpdateAuto(bool is_auto)
    {
        // 게임 스피드를 변경해줘야 한다.
        Defines.timeScale = GetGameTimeScale();
    }

    void AskQuit()
    {
        KiwiDefines.AddNotification();
        UserData.Instance.quit_time = Defines.GetTimeNow();
        UserData.Instance.Save("ApplicationQuit", true);
    }

    void CancelQuit()
    {
        Kiwi_Common.Instance.CancelAllLocalNotifications();
    }

    void StartFever() {
        timerUI.ChangeStatus(TimerUI.STATUS.FEVER);
        gameEffectController.PlayFeverShot();
        gameEffectController.PlayFeverON();
    }

    void StopFever() {
        timerUI.ChangeStatus(TimerUI.STATUS.NORMAL);
        gameEffectController.PlayFeverStop();
    }

    void OnPause(bool isPause) {
        if(isPause) {
            Defines.timeScale = 0;
        } else {
            Defines.timeScale = GetGameTimeScale();
        }
    }

    void ClickPause(GameObject go) {
        OpenPopup(GameManager.POPUP_LIST.PAUSE);
    }

    void ClickGuide(GameObject go) {
        OpenPopup(GameManager.POPUP_LIST.GUIDE);
    }

    void Start() {
        KiwiDefines.SetTouch(false);
        DOTween.Init();

        OpenPopup(GameManager.POPUP_LIST.GAME_START);
    }
    
    void OnPetEffect() {
        FairyBase fairy_base;
        if (UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet1) > 0) {
            fairy_base = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet1);
            time_max += fairy_base.Ability / 100.0f * time_max;
            timerUI.SetTimeMax(time_max);
        }

        if(UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet2) > 0) {
            fairy_base = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet2);
            time_heal += fairy_base.Ability / 100.0f * time_heal_default;
        }

        if(UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet3) > 0)
        {
            fairy_base = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet3);
            speed_auto = speed_default + speed_default * fairy_base.Ability / 100.0f;
        }

        if(UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet4) > 0) {
            fairy_base = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet4);
        }
    }

    void OnArtifactEffect() {

        int rnd = 0;

        for (int i = 0; i < UserData.Instance.artifactList.Count; i++) {
            ArtifactData data = UserData.Instance.artifactList[i];
            if (!data.isEquip)
                continue;
            ArtifactBase artifact = UserData.Instance.GetArtifactBase(data.kind);
            switch (artifact.GetKind()) {
                case ArtifactBase.KIND.A01:
                    time_max += 10;
                    timerUI.SetTimeMax(time_max);
                    break;
                case ArtifactBase.KIND.A02:
                    time_heal += time_heal_default / 2;
                    break;
                case ArtifactBase.KIND.A03:
                    cloud_time_max = 0.3f;
                    cloudTimerUI.SetTimeMax(cloud_time_max);
                    break;
                case ArtifactBase.KIND.A04:
                    noteItemManager.EquipItem(ItemSeed.TYPE.DOUBLE_STAR);
                    break;
                case ArtifactBase.KIND.A05:
                    noteItemManager.EquipItem(ItemSeed.TYPE.TIME_BONUS);
                    break;
                case ArtifactBase.KIND.A06:
                    fever_time_max += 3f;
                    comboUI.SetFeverTimeMax(fever_time_max);
                    break;
                case ArtifactBase.KIND.A07:
                    item_rebirth = true;
                    break;
                case ArtifactBase.KIND.A08:
                    item_X5 = 7;
                    break;
                case ArtifactBase.KIND.A09:
                    auto_time_max = 0.1f;
                    autoController.SetTimeMax(auto_time_max);
                    break;
                case ArtifactBase.KIND.A10:
                    rnd = UnityEngine.Random.Range(0, 4);
                    break;
            }

        }

        if (rnd == 0) {
            KiwiDefines.PlayMusic("INGAME1");
        } else if (rnd == 1) {
            KiwiDefines.PlayMusic("INGAME2");
        } else if(rnd == 2) {
            KiwiDefines.PlayMusic("INGAME3");
        } else if(rnd == 3) {
            KiwiDefines.PlayMusic("INGAME4");
        }
    }

    void ReadyGame()
    {
        KiwiDefines.SetTouch(true);

        time_heal = 0.5f;
        time_max = 20f;
        poison_max = 3f;
        auto_time_max = 0.2f;
        cloud_time_max = 0.6f;
        fever_time_max = 5f;
        item_X5 = 5;

        
        autoController.SetTimeMax(auto_time_max);
        cloudTimerUI.SetTimeMax(cloud_time_max);
        timerUI.SetTimeMax(time_max);
        timerUI.SetPoisonMax(poison_max);
        comboUI.SetFeverTimeMax(fever_time_max);
        item_rebirth = false;

        iconX5.SetActive(false);
        iconAuto.SetActive(false);

        OnPetEffect();
        OnArtifactEffect();

        time_heal += (UserData.Instance.GetFriendsCount() * (time_heal_default / 100.0f));        
        fairyUI.UpdateUI(UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy));
        
        gameMain.SetActive(true);
        if (((long)UserData.Instance.world_exp == 0 && (int)UserData.Instance.world_level == 1)) {
            OpenPopup(GameManager.POPUP_LIST.GUIDE);
        }
        else {            
            SelctItem();
        }
        lb_heal.text = time_heal.ToString();
    }
    
    static Predicate<APopup> closablePopup = (APopup) => { return !APopup.isOverlap && !APopup.isLock; };

    void SelctItem()
    {
        if((int)UserData.Instance.item_x5 > 0 || (int)UserData.Instance.item_auto > 0 || (int)UserData.Instance.item_booster > 0) {
            OpenPopup(GameManager.POPUP_LIST.ITEM_SELECT);
        }
        else
        {
            StartGame();
        }
    }

    void StartGame() {
        isPlaying = true;
        isX5 = popupItemSelect.tg_x5.value;
        isAuto = popupItemSelect.tg_auto.value;
        isBooster = popupItemSelect.tg_booster.value;
        iconX5.SetActive(isX5);
        iconAuto.SetActive(isAuto);

        cloudTimerUI.ActionEvent = CloudTimerAction;
        popupRebirth.ActionEvent = RebirthAction;
        autoController.ChangeAuto(isAuto);
        if(!isAuto && !isBooster) {
            gameController.isGuide = true;
            OnTouchGuide();
        }
        else {
            timerUI.OnPlay();
        }

        Defines.timeScale = GetGameTimeScale();

        if(isBooster) {
            SetBooster(true);
        }
    }

    void Update() {
        PlayTime();
        CheckQuit();

        UpdateKey();
    }
    
    void UpdateKey() {
        if(!isPlaying)
            return;

        if(Input.GetKeyDown(KeyCode.LeftArrow)) {
            TouchControl(GameController.CONTROL.LEFT);
        } else if(Input.GetKeyDown(KeyCode.RightArrow)) {
            TouchControl(GameController.CONTROL.RIGHT);
        }
    }

    void TouchControl(GameController.CONTROL control) {
        if(!isPlaying)
            return;

        if(isBooster)
            return;

        if(!isStart)
            isStart = true;

        if(cloudTimerUI.isActive)
            return;

        timerUI.OnPlay();
        gameController.StopGuide();
        if(control == GameController.CONTROL.LEFT) {
            noteItemManager.PlayDirection(NoteItemManager.DIRECTION.LEFT);
        } else if(control == GameController.CONTROL.RIGHT) {
            noteItemManager.PlayDirection(NoteItemManager.DIRECTION.RIGHT);
        }

        OnTouchGuide();
    }

    void OnTouchGuide() {
        if(!gameController.isGuide)
            return;

        if(UserData.Instance.world_level > 1) {
            gameController.StopGuide();
            return;
        }

        if(noteItemManager.GetSuccessDirection() == NoteItemManager.DIRECTION.LEFT) {
            gameController.NextGuide(GameController.CONTROL.LEFT);
        } else {
            gameController.NextGuide(GameController.CONTROL.RIGHT);
        }
    }

    void TouchAuto() {
        if(!isPlaying)
            return;

        if(!isStart)
            isStart = true;

        if(cloudTimerUI.isActive)
            return;

        noteItemManager.PlayAuto();
    }

    void GetNoteItem(ItemSeed.TYPE type) {
        if(!isPlaying) {
            return;
        }

        switch(type) {
            case ItemSeed.TYPE.STAR:
            case ItemSeed.TYPE.FEVER:
                gameEffectController.starGetEffectManager.Play();
                gameEffectController.circleEffect.Play();
                timerUI.AddTime(time_heal);
                EventManager.Broadcast(ComboUI.EVENT.COMBO, true);
                AddScore(UserData.Instance.fairyLevel);                 
                gameEffectController.PlayShotEffect();
                break;
            case ItemSeed.TYPE.DOUBLE_STAR:
                gameEffectController.starGetEffectManager.Play();
                gameEffectController.circleEffect.Play();
                timerUI.AddTime(time_heal);
                EventManager.Broadcast(ComboUI.EVENT.COMBO, true);
                AddScore(UserData.Instance.fairyLevel * 2);
                gameEffectController.PlayShotEffect();
                break;
            case ItemSeed.TYPE.TIME_BONUS:                
                timerUI.AddTime(time_heal * 5);
                EventManager.Broadcast(ComboUI.EVENT.COMBO, true);
                break;
            case ItemSeed.TYPE.CLOUD:
                if(UserData.Instance.isVibration) {
#if UNITY_EDITOR
#else
                    Handheld.Vibrate();
#endif
                }
                EventManager.Broadcast(ComboUI.EVENT.COMBO, false);
                cloudTimerUI.Active();
                break;
            case ItemSeed.TYPE.POISON:
                if(UserData.Instance.isVibration) {
#if UNITY_EDITOR
#else
                    Handheld.Vibrate();
#endif
                }
                gameEffectController.PlaySkullEffect();
                timerUI.ChangeStatus(TimerUI.STATUS.POISON);
                EventManager.Broadcast(ComboUI.EVENT.COMBO, false);                
                break;
        }

        if(isBooster && comboUI.combo == 100) {
            SetBooster(false);
        }
    }

    void SetBooster(bool isActive) {
        Defines.timeScale = GetGameTimeScale();
        if (isActive) {            
            autoController.ChangeAuto(true);
        } else {
            isBooster = false;
            autoController.ChangeAuto(isAuto);
            Defines.timeScale = GetGameTimeScale();
        }
    }

    void AddScore(int score) {
        totalScore += score;
        EventManager.Broadcast(ScoreUI.EVENT.SCORE_ADD, score);
    }

    void PlayTime() {
        if(UserData.Instance.server_time != 0) {
            UserData.Instance.server_time += Time.unscaledDeltaTime;
        }
        UserData.Instance.play_time += Time.unscaledDeltaTime;
        UserData.Instance.total_time += Time.unscaledDeltaTime;
        UserData.Instance.reward_time += Time.unscaledDeltaTime;

        if(UserData.Instance.rank_reward_remain_time > 0 && UserData.Instance.rank_reward_update)
            UserData.Instance.rank_reward_remain_time -= Time.unscaledDeltaTime;
    }

    void CheckQuit() {
        if(!KiwiDefines.HaveManager())
            return;

        if(!Kiwi_Scene.Instance.isLoaded)
            return;

        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(LoadingUI.isActive)
                return;

            if(KiwiDefines.isEffect)
                return;

            if(NoticePopup.Instance.isActive)
                return;                        

            if(OpenPopupList.Count > 0) {
                CloseLastPopup();
            } else {
                OpenPopup(POPUP_LIST.PAUSE);
            }
        }
    }

    private void OnApplicationQuit()
    {
        UserData.Instance.quit_time = Defines.GetTimeNow();
        UserData.Instance.Save("OnApplicationQuit", true);
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (isPlaying)
            {
                OpenPopup(POPUP_LIST.PAUSE);
            }
            KiwiDefines.AddNotification();
            UserData.Instance.quit_time = Defines.GetTimeNow();
            UserData.Instance.Save("Lobby OnApplicationPause", true);
        }
        else
        {
            if (Kiwi_Common.Instance != null)
            {
                Kiwi_Common.Instance.CancelAllLocalNotifications();
            }
        }
    }

    public void OpenPopup(GameManager.POPUP_LIST popup) {
        APopup open_popup = null;
        switch(popup) {
            case GameManager.POPUP_LIST.GUIDE:
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                open_popup = popupGameGuide;
                break;
            case GameManager.POPUP_LIST.RESULT:
                open_popup = popupGameResult;
                break;
            case POPUP_LIST.PAUSE:
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                open_popup = popupPause;
                break;
            case POPUP_LIST.ITEM_SELECT:
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                open_popup = popupItemSelect;
                break;
            case POPUP_LIST.REBIRTH:
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                open_popup = popupRebirth;
                break;
            case POPUP_LIST.GAME_START:
                open_popup = popupGameStart;
                break;
        }

        if(open_popup == null)
            return;

        KiwiDefines.backspacePopup = true;
        open_popup.Open();
        KiwiDefines.SetVolumeMusic(0.7f);

        if(!open_popup.isOverlap) {            
            List<APopup> list = OpenPopupList.FindAll(closablePopup);
            if(list != null) {
                list.Remove(open_popup);
                for(int i = 0; i < list.Count; i++) {
                    list[i].Close();
                    OpenPopupList.Remove(list[i]);
                }
            }
        }

        if(!OpenPopupList.Contains(open_popup)) {
            OpenPopupList.Add(open_popup);
        }
    }

    void CloseLastPopup() {
        if(OpenPopupList.Count == 0)
            return;

        int last_index = OpenPopupList.Count - 1;
        if(!OpenPopupList[last_index].isLock) {
            OpenPopupList[last_index].Close();
            EventManager.Broadcast(GameManager.EVENT.POPUP_CLOSED, OpenPopupList[last_index]);
            OpenPopupList.RemoveAt(last_index);
        }
        
        if(OpenPopupList.Count == 0) {
            KiwiDefines.backspacePopup = false;
            KiwiDefines.SetVolumeMusic(1.0f);
        }            
    }
    
    public void ClosePopup(APopup popup) {
        if(!OpenPopupList.Remove(popup))
            return;
        OpenPopupList.Add(popup);
        CloseLastPopup();
    }

    void ClosedPopup(APopup popup) {
        if(popup == popupGameResult) {
            GameQuit();
        }
        if(popup == popupItemSelect) {
            StartGame();
        }
        if(popup == popupGameGuide && !isStart) {
            if(((long)UserData.Instance.world_exp == 0 && (int)UserData.Instance.world_level == 1)) {
                SelctItem();
            }
        }
    }

    void GameQuit() {
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneLobby);
    }

    void TimeEnd() {
        isPlaying = false;
        cloudTimerUI.DeActive();
        Defines.timeScale = speed_default;
        if ((bool)item_rebirth) {
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Rebirth);
            StartCoroutine(IE_Rebirth());
        }
        else
        {
            if ((int)UserData.Instance.gem >= rebirthPrice) StartCoroutine(IE_PopupRebirth());
            else GameOver();
        }        
    }

    IEnumerator IE_PopupRebirth() {
        yield return new WaitForSeconds(0.5f);
        OpenPopup(GameManager.POPUP_LIST.REBIRTH);
        popupRebirth.SetPrice(rebirthPrice);
    }

    void RebirthAction(PopupRebirth.EVENT e) {
        switch(e) {
            case PopupRebirth.EVENT.REBIRTH:
                StartCoroutine(IE_Rebirth());
                break;
            case PopupRebirth.EVENT.GIVE_UP:
                GameOver();
                break;
        }
    }

    IEnumerator IE_Rebirth() {
        if (!item_rebirth)
        {
            UserData.Instance.gem -= rebirthPrice;
            rebirthPrice *= 2;
            UserData.Instance.Save("Rebirth", true);
        }
        else
        {
            gameEffectController.PlayRebirthEffect();
        }
        item_rebirth = false;

        yield return new WaitForSeconds(0.5f);
        Rebirth();
    }

    void Rebirth() {
        Defines.timeScale = GetGameTimeScale();
        timerUI.AddTime(1000);
        isPlaying = true;
        EventManager.Broadcast(ComboUI.EVENT.FEVER_START);    
    }

    void CloudTimerAction(CloudTimerUI.EVENT e) {
        if(e == CloudTimerUI.EVENT.TIMER_END) {

        }
    }

    void GameOver() {
        Defines.timeScale = 1;
        isPlaying = false;
        cloudTimerUI.DeActive();

        KiwiDefines.StopMusic(2);

        SaveGame();
        StartCoroutine(IE_Result());
    }

    IEnumerator IE_Result() {
        yield return new WaitForSeconds(1);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.GameEnd);
        OpenPopup(GameManager.POPUP_LIST.RESULT);

        int level = (int)UserData.Instance.fairyLevel;        
        int pet4bonus = 0;        
        if (UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet4) > 0) {
            FairyBase pet4 = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet4);
            pet4bonus = pet4.Ability;            
        }
        popupGameResult.SetScore(totalScore, comboUI.comboTop, level,pet4bonus, isX5 ? item_X5 : 1);
    }

    void SaveGame()
    {

        // 점수 계산 = 행운보너스 + 펫보너스        
        ObscuredLong score = totalScore;

        // 행운 계산
        if (isX5) score *= item_X5;
        int combo_bonus = comboUI.comboTop * (int)UserData.Instance.fairyLevel;        
        score += combo_bonus;

        // 펫 계산
        if (UserData.Instance.GetFairyLevel(KiwiDefines.FAIRY_KIND.Pet4) > 0)
        {
            FairyBase f = UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Pet4);
            int bonus = f.Ability;
            int pet4bonus = (int)(combo_bonus * (bonus / 100.0f));
            score += pet4bonus;
        }


        if (score > UserData.Instance.bestscore) {
            UserData.Instance.bestscore = score;
            UserData.Instance.isLuckyTime = true;            
        }
        else {
            if (comboUI.comboTop >= 100) {
                if(UnityEngine.Random.Range(0,20) == 0)
                    UserData.Instance.isLuckyTime = true;
            }
        }

        UserData.Instance.star += score;
        UserData.Instance.world_exp += score;

        if(comboUI.comboTop > UserData.Instance.bestcombo) {
            UserData.Instance.bestcombo = comboUI.comboTop;
        }

        UserData.Instance.SaveTopScore(score);
        UserData.Instance.Save("Game Result", true);
    }

}
