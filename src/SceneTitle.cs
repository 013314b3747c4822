/*
 * Runs the title screen: it checks the Android package identity, fades in the background and
 * title, then either logs in at once when the platform already reports a login or shows a start
 * button. A click passes through a GET_ACCOUNTS permission check on Android, then a platform login
 * (Google Play, Game Center or straight to PlayFab), which leads to a PlayFab login whether it
 * succeeds or fails. Every login answer and the loading-timeout event end in GameStart, which asks
 * for user data when logged in and then fades out music and the screen before loading the lobby.
 * All outside communication runs through EventManager broadcasts and the listeners registered in
 * Init.
 */
using UnityEngine;
using System.Collections;

public class SceneTitle : SceneBase {
    public GameObject background;

    public GameObject title;
    public GameObject btn_start;

    public UITexture tex_bg;

    public UISprite icon_title;
    public UISprite icon_start;


    private int tryLogin = 0;
    private bool isLoginWaiting;
    /// <summary>
    /// Set by the first GameStart call and never cleared, so the fade-out coroutine can start only
    /// once.
    /// </summary>
    private bool isGameStart;

    void Awake() {
        if (Kiwi_Common.Instance != null) {
            Kiwi_Common.Instance.ScheduleLocalNotification(9999, KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title), KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title), 999999999);
        }

        // Stays hidden until IE_React or a refused permission shows it.
        btn_start.SetActive(false);

        CSVData.LoadDataAll();

        ServerData.InitVideo();

        // Init runs only from this event, so none of the login listeners exist until the
        // scene-loaded broadcast arrives.
        EventManager.AddListener("SceneLoaded", SceneLoaded);
    }

    public override void OnEnable() {
        base.OnEnable();

        // With no scene manager present, the root is shown at once; otherwise it waits for
        // SceneLoaded.
        if (Kiwi_Scene.Instance == null) {
            root.SetActive(true);
        }
    }

    void SceneLoaded() {
        // On a mismatched Android package, Init never runs, so no button appears and no login can
        // start.
        if (CheckBundleIdentifier() == false) {
            return;
        }

        root.SetActive(true);
        Init();
    }

    bool CheckBundleIdentifier() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Application.bundleIdentifier != Kiwi_Common.Instance.bundleIdentifier) {
                AndroidToast.ShowToastNotification("Install from Google Play!");
                return false;
            } else {
                return true;
            }
        } else {
            return true;
        }
    }

    void Init() {
        UserData.Instance.Init();

        tex_bg.alpha = 0f;
        icon_title.alpha = 0f;
        icon_start.alpha = 0f;

        // ClickButton also accepts a null GameObject; the click sound is played only for a real
        // button.
        UIEventListener.Get(btn_start).onClick = ClickButton;

        KiwiDefines.PlayMusic("TITLE");
        KiwiDefines.SetVolumeMusic(KiwiDefines.isBGM);
        KiwiDefines.SetVolumeSFX(KiwiDefines.isSFX);

        // The loading UI's delay-hide is treated as a connection failure and still moves on to
        // GameStart without a login.
        EventManager.AddListener(LoadingUI.EVENT.DELAY_HIDE, FailInternet);

        EventManager.AddListener(Kiwi_Common.EVENT.LOGIN_SUCCESS, LoginPlatformSuccess);
        EventManager.AddListener(Kiwi_Common.EVENT.LOGIN_FAIL, LoginPlatformFail);
        EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.LoginResult, ResponsePlayfabLogin);
        EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.LoginPlatformResult, ResponsePlayfabLoginPlatform);

        EventManager.AddListener<bool>(KiwiAOS_Permissions.RESPONSE_EVENT.PERMISSION_REQUEST_RESULT, ResponsePermissionRequestResult);
        EventManager.AddListener<bool>(KiwiAOS_Permissions.RESPONSE_EVENT.PERMISSION_CHECK_RESULT, ResponsePermissionCheckResult);

        StartCoroutine(IE_React());
    }

    /// <summary>
    /// When access is not yet allowed, the button is shown again and the permission is requested
    /// right away.
    /// </summary>
    void ResponsePermissionCheckResult(bool is_allow) {
        if (is_allow == true) {
            LoginPlatform();
        } else {
            btn_start.SetActive(true);

            EventManager.Broadcast<AN_ManifestPermission>(KiwiAOS_Permissions.REQUEST_EVENT.PERMISSION_REQUEST, AN_ManifestPermission.GET_ACCOUNTS);
        }
    }

    /// <summary>
    /// A refusal shows a confirm popup whose Yes asks again, plus a toast explaining the
    /// permission.
    /// </summary>
    void ResponsePermissionRequestResult(bool is_allow) {
        if (is_allow == true) {
            LoginPlatform();
        } else {
            btn_start.SetActive(true);

            NoticeInfo popup = KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Permission_WARNING));
            popup.YesFunction = RequestPermission;
            AndroidToast.ShowToastNotification(KiwiDefines.GetLocalization(KiwiDefines.CSV.Permission_GET_ACCOUNTS), 1);
        }
    }

    /// <summary>
    /// The defaulted object parameter lets this method serve as the popup's YesFunction.
    /// </summary>
    void RequestPermission(object obj = null) {
        EventManager.Broadcast<AN_ManifestPermission>(KiwiAOS_Permissions.REQUEST_EVENT.PERMISSION_REQUEST, AN_ManifestPermission.GET_ACCOUNTS);
    }

    void CheckPermission() {
        EventManager.Broadcast<AN_ManifestPermission>(KiwiAOS_Permissions.REQUEST_EVENT.PERMISSION_CHECK, AN_ManifestPermission.GET_ACCOUNTS);
    }

    IEnumerator IE_React() {
        // Waits one frame after Init before the first fade.
        yield return null;

        TweenAlpha.Begin(background, 1f, 1f);

        yield return new WaitForSeconds(1f);

        title.SetActive(true);
        TweenAlpha.Begin(title, 1f, 1f);

        yield return new WaitForSeconds(1f);

        // Reached about two seconds in, after the background and title fades.
        if (Kiwi_Common.Instance.IsPlatformLogin() == true) {
            btn_start.SetActive(false);
            // An existing platform login skips the button and goes straight to the PlayFab
            // platform login.
            LoginPlatformSuccess();
        } else {
            btn_start.SetActive(true);
            TweenAlpha.Begin(btn_start, 1f, 1f);
        }
    }

    void ClickButton(GameObject go) {
        if (go != null) {
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.X5);
        }

        btn_start.SetActive(false);

        // The iOS branch and the fallback branch do the same thing.
        if (Application.platform == RuntimePlatform.Android) {
            CheckPermission();
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            LoginPlatform();
        } else {
            LoginPlatform();
        }
    }

    void LoginPlatform() {
        btn_start.SetActive(false);

        EventManager.Broadcast(LoadingUI.EVENT.ACTIVE);

        // On the ALPHA server the platform sign-in is skipped and PlayFab's LoginFirst is used on
        // every platform.
        if (PlayFabManager.Instance.server == PlayFabManager.SERVER.ALPHA) {
            PlayFabManager.Instance.LoginFirst();
        } else {
            switch (Application.platform) {
                case RuntimePlatform.Android:
                    EventManager.Broadcast(KiwiAOS_GooglePlay.EVENT.Login);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    EventManager.Broadcast(KiwiIOS_GameCenter.EVENT.Login);
                    break;
                default:
                    PlayFabManager.Instance.LoginFirst();
                    break;
            }
        }
    }

    void LoginPlatformSuccess() {
        // Hides and then re-shows the loading indicator for the PlayFab step.
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        EventManager.Broadcast(LoadingUI.EVENT.ACTIVE);
        PlayFabManager.Instance.LoginPlatform();
    }

    void LoginPlatformFail() {
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        EventManager.Broadcast(LoadingUI.EVENT.ACTIVE);
        // A failed platform sign-in still falls back to PlayFab's LoginFirst, so the player is not
        // blocked.
        PlayFabManager.Instance.LoginFirst();
    }

    void ResponsePlayfabLoginPlatform() {
        GameStart();
    }

    void ResponsePlayfabLogin() {
        GameStart();
    }

    void FailInternet() {
        GameStart();
    }

    void GameStart() {
        // Without a login, for example after FailInternet, these requests are skipped but the
        // scene still moves on.
        if (PlayFabManager.Instance.IsLogin == true) {
            PlayFabManager.Instance.RequestGetUserData(null);
            PlayFabManager.Instance.RequestGetLeaderboardAroundCurrentUser(KiwiDefines.TopScore, 1);
            PlayFabManager.Instance.RequestGetFriendsList();

            // 오퍼월셋팅    
            EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.SetOfferwall);
            EventManager.Broadcast<string>(KiwiAOS_Igaworks.EVENT.FirstTimeExperience, "Login");
            EventManager.Broadcast<bool>(KiwiAOS_Igaworks.EVENT.SetNotification, UserData.Instance.isNotification);
        }

        // A login answer after the loading timeout comes here again; the fade and scene change run once.
        if (isGameStart == true) {
            return;
        }
        isGameStart = true;
        StartCoroutine(IE_FadeBGM());
    }

    IEnumerator IE_FadeBGM() {
        // Music stops over 2 seconds; at 1 second the root fades to alpha 0 over 1 second, and at
        // 2 seconds the lobby loads as both fades end.
        KiwiDefines.StopMusic(2f);

        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(root, 1f, 0f);

        yield return new WaitForSeconds(1f);

        GoNextScene();
    }

    void GoNextScene() {
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneLobby);
    }
}
