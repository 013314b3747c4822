/*
 * Connects the game's EventManager events to Google Play Games sign-in, achievements, leaderboards
 * and cloud saves. Start registers listeners for the EVENT values and for the connection and
 * achievement callbacks, then builds the table that maps achievement kinds to ids. Most handlers
 * check the connection first. Several handlers that need a connection retry through Login(action),
 * which stores the action in Kiwi_Common.LoginAction so SendConnect can run it once after the
 * player connects. Save and load subscribe one-shot handlers to GooglePlaySavedGamesManager events
 * just before sending the request, remove them in the callback, and report the results through
 * EventManager broadcasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KiwiAOS_GooglePlay : MonoBehaviour
{
    /// <summary>
    /// These are the event keys this component listens for or broadcasts; SaveGameResult,
    /// LoadGameResult and LoadAchievementsComplete are the ones it broadcasts.
    /// </summary>
    public enum EVENT
    {
        Login,
        ShowAchievementsUI,
        ShowLeaderBoardsUI,
        ShowSavedGamesUI,
        LoadAchievements,
        LoadAchievementsComplete,
        ResetAchievements,
        ResetScore,
        UpdateScore,
        SaveGame,
        LoadGame,
        SaveGameResult,
        LoadGameResult
    };

    /// <summary>
    /// Maps each achievement kind to the id passed to GooglePlayManager; it is filled by
    /// SetAchievementList in Start and is null before then.
    /// </summary>
    Dictionary<Kiwi_Common.ACHIEVEMENT_KIND, string> achievementDic;

    /// <summary>
    /// Timestamp text that IE_SaveGame writes as the snapshot description; it is echoed in the
    /// SaveGameResult broadcast.
    /// </summary>
    private string save_description = string.Empty;
    private string leaderboard_score = string.Empty;

    /// <summary>
    /// Rebuilds the table from scratch; a kind not listed here has no entry, and the indexer
    /// lookups below throw KeyNotFoundException for it.
    /// </summary>
    void SetAchievementList()
    {
        achievementDic = new Dictionary<Kiwi_Common.ACHIEVEMENT_KIND, string>();
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_start_of_fastar] = "ACHIEVEMENT_ID_01";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_first_friend] = "ACHIEVEMENT_ID_02";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_100_combo] = "ACHIEVEMENT_ID_03";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_fastar_growth] = "ACHIEVEMENT_ID_04";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_artifacts] = "ACHIEVEMENT_ID_05";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_gift] = "ACHIEVEMENT_ID_06";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_pet_summon] = "ACHIEVEMENT_ID_07";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_top_100] = "ACHIEVEMENT_ID_08";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_top_1] = "ACHIEVEMENT_ID_09";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_beautiful_name] = "ACHIEVEMENT_ID_10";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_play_1_hour] = "ACHIEVEMENT_ID_11";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_combo_1000] = "ACHIEVEMENT_ID_12";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_100_friends] = "ACHIEVEMENT_ID_13";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_growth_score_100] = "ACHIEVEMENT_ID_14";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_10_artifacts] = "ACHIEVEMENT_ID_15";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_scores_1000000] = "ACHIEVEMENT_ID_16";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_3] = "ACHIEVEMENT_ID_17";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_4] = "ACHIEVEMENT_ID_18";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_5] = "ACHIEVEMENT_ID_19";
        achievementDic[Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_6] = "ACHIEVEMENT_ID_20";
    }

    string GetAchievementValue(Kiwi_Common.ACHIEVEMENT_KIND kind)
    {
        return achievementDic[kind];
    }

    /// <summary>
    /// Reverse lookup by a linear scan of the values; when no id matches it falls back to
    /// achievement_start_of_fastar, so an unknown id returns the same result as the first
    /// achievement's id.
    /// </summary>
    Kiwi_Common.ACHIEVEMENT_KIND GetAchievementValue(string id)
    {
        foreach (KeyValuePair<Kiwi_Common.ACHIEVEMENT_KIND, string> item in achievementDic)
        {
            if (item.Value == id)
                return item.Key;
        }
        return Kiwi_Common.ACHIEVEMENT_KIND.achievement_start_of_fastar;
    }

    /// <summary>
    /// Unlocks only when connected, when GetAchievement finds the achievement, and when it is not
    /// already unlocked; any other case returns without a request.
    /// </summary>
    void UpdateAchievements(Kiwi_Common.ACHIEVEMENT_KIND kind)
    {
        if (!GooglePlayConnection.Instance.IsConnected) return;

        GPAchievement achievement = GooglePlayManager.instance.GetAchievement(achievementDic[kind]);
        if (achievement == null) return;
        if (achievement.State == GPAchievementState.STATE_UNLOCKED) return;

        GooglePlayManager.instance.UnlockAchievementById(GetAchievementValue(kind));
    }
    
    void Start()
    {
        EventManager.AddListener(EVENT.Login, Login);
        EventManager.AddListener<Kiwi_Common.ACHIEVEMENT_KIND>(Kiwi_Common.EVENT.UpdateAchievements, UpdateAchievements);
        EventManager.AddListener(EVENT.ShowLeaderBoardsUI, ShowLeaderBoardsUI);
        EventManager.AddListener(EVENT.ShowAchievementsUI, ShowAchievementsUI);
        EventManager.AddListener(EVENT.LoadAchievements, LoadAchievements);
        EventManager.AddListener(EVENT.ResetAchievements, ResetAchievements);
        EventManager.AddListener(EVENT.ResetScore, ResetScore);
        EventManager.AddListener(EVENT.ShowSavedGamesUI, ShowSavedGamesUI);
        EventManager.AddListener(EVENT.SaveGame, SaveGame);
        // Wrapped in a lambda because a method with an optional parameter does not convert to a
        // parameterless listener.
        EventManager.AddListener(EVENT.LoadGame, () => LoadGame());
        EventManager.AddListener<string, long>(EVENT.UpdateScore, UpdateScore);

        // Connection events drive the login flow: OnPlayerConnected finishes a sign-in, while
        // ActionConnectionResultReceived only reports failures.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayManager.ActionAchievementsLoaded += ActionAchievementsLoaded;

        SetAchievementList();
    }

    #region GooglePlay Init

    private void OnPlayerConnected()
    {
        SendConnect();
    }

    /// <summary>
    /// Runs and clears any pending post-login action so it fires at most once, then loads
    /// achievements and broadcasts LOGIN_SUCCESS; it is reached both from a fresh connection and
    /// from Login when already connected.
    /// </summary>
    private void SendConnect()
    {
        if (Kiwi_Common.LoginAction != null) { Kiwi_Common.LoginAction(); }
        Kiwi_Common.LoginAction = null;

        GooglePlayManager.instance.LoadAchievements();
        EventManager.Broadcast(Kiwi_Common.EVENT.LOGIN_SUCCESS);
    }

    private void OnPlayerDisconnected()
    {
        
    }

    /// <summary>
    /// Only failures are handled here; the success path is left to OnPlayerConnected.
    /// </summary>
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (!result.IsSuccess)
        {
            EventManager.Broadcast(Kiwi_Common.EVENT.LOGIN_FAIL);
        }
    }

    private void Login()
    {
        if (GooglePlayConnection.Instance.IsConnected)
            SendConnect();
        else
            GooglePlayConnection.Instance.Connect();
    }

    /// <summary>
    /// Stores the action to run after sign-in; if already connected, SendConnect runs it
    /// immediately, and a later call overwrites an action that is still pending.
    /// </summary>
    private void Login(System.Action action)
    {
        Kiwi_Common.LoginAction = action;

        if (GooglePlayConnection.Instance.IsConnected)
            SendConnect();
        else
            GooglePlayConnection.Instance.Connect();
    }

    #endregion

    #region GooglePlay SAVE&LOAD

    /// <summary>
    /// Without a connection it queues itself via Login and returns, so the UI opens after sign-in.
    /// </summary>
    void ShowSavedGamesUI()
    {
        if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(ShowSavedGamesUI);
            return;
        }

        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title), 1, false, true);
    }

    /// <summary>
    /// The object parameter is ignored; it lets LoadGame be assigned as the popup's YesFunction. It
    /// subscribes ActionGameSaveLoaded right before requesting the SaveSlot snapshot, and that
    /// handler unsubscribes itself.
    /// </summary>
    void LoadGame(object obj = null)
    {
        if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(() => LoadGame());
            return;
        }

        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;

        GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("SaveSlot");
    }

    /// <summary>
    /// Load SaveSlot, OK로드...NO시작!
    /// </summary>
    void CheckSaveGame()
    {
        if (!GooglePlayConnection.Instance.IsConnected)
        {
            return;
        }
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ResultCheckSaveGame;

        GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("SaveSlot");
    }

    /// <summary>
    /// OK load....  NO start....
    /// </summary>
    void ResultCheckSaveGame(GP_SpanshotLoadResult result)
    {
        // Unsubscribes first so the check reacts to one load result only; on success it offers a
        // Yes/No popup whose Yes runs LoadGame, and on failure it does nothing.
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ResultCheckSaveGame;
        if (result.IsSucceeded)
        {
            NoticeInfo popup = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, "Load ??");
            popup.YesFunction = LoadGame;
        }
    }

    /// <summary>
    /// One-shot result handler for LoadGame. LoadGameResult carries succeeded, data and
    /// description; a success with empty data broadcasts nothing, and a failure broadcasts false
    /// with two empty strings.
    /// </summary>
    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;

        if (result.IsSucceeded)
        {
            if (string.IsNullOrEmpty(result.Snapshot.stringData))
            {
                return;
            }
            EventManager.Broadcast(EVENT.LoadGameResult, result.IsSucceeded, result.Snapshot.stringData, result.Snapshot.meta.Description);
        }
        else
        {
            EventManager.Broadcast(EVENT.LoadGameResult, result.IsSucceeded, string.Empty, string.Empty);
        }
    }

    void SaveGame()
    {
        // Skipped in the Windows editor; otherwise it signs in first if needed, then saves in a
        // coroutine.
        if (Application.platform == RuntimePlatform.WindowsEditor) return;

		if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(SaveGame);
            return;
        }

        StartCoroutine(IE_SaveGame());
    }

    /// <summary>
    /// Shows the loading UI and waits for end of frame before building the save. It then writes the
    /// SaveSlot snapshot with a bundled cover image, the local time as description, the user's save
    /// data, and play_time cast to long; the loading UI is hidden only in ActionGameSaveResult.
    /// </summary>
    IEnumerator IE_SaveGame()
    {
        EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        yield return new WaitForEndOfFrame();

        Texture2D Screenshot;

        Screenshot = Resources.Load<Texture2D>("Image/1024x500");

        save_description = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        UserData.Instance.Save("empty", true);

        // ActionGameSaveResult removes both handlers; ActionConflict removes only itself, so the
        // save of the resolved snapshot still reports its result.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("SaveSlot", save_description, Screenshot, UserData.Instance.GetSaveData(), (long)UserData.Instance.play_time);
    }

    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;

        // Hides the loading UI shown in IE_SaveGame, whether the save succeeded or not.
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        EventManager.Broadcast(EVENT.SaveGameResult, result.IsSucceeded, save_description);
    }

    /// <summary>
    /// Keeps whichever snapshot has the later LastModifiedTimestamp, and the local one wins a tie.
    /// Example: local 100 against server 200 resolves to the server copy.
    /// </summary>
    void ActionConflict(GP_SnapshotConflict result)
    {
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;

        GP_Snapshot mySnapshot = result.Snapshot;
        GP_Snapshot serverSnapshot = result.ConflictingSnapshot;

        GP_Snapshot toRes = mySnapshot;
        if (mySnapshot.meta.LastModifiedTimestamp < serverSnapshot.meta.LastModifiedTimestamp)
        {
            toRes = serverSnapshot;
        }

        result.Resolve(toRes);
    }
    #endregion GooglePlay SAVE&LOAD

    #region GooglePlay Score

    void ResetScore()
    {
        if (!GooglePlayConnection.Instance.IsConnected) return;

        GooglePlayManager.Instance.ResetLeaderBoard(leaderboard_score);
    }

    void ShowLeaderBoardsUI()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor) return;

		if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(ShowLeaderBoardsUI);
            return;
        }

        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }

    void UpdateScore(string id, long score)
    {
        // Submissions are dropped when offline or when KiwiDefines.is_hacking is set; nothing is
        // queued for later.
        if (!GooglePlayConnection.Instance.IsConnected) return;

        if (KiwiDefines.is_hacking) return;

        GooglePlayManager.Instance.SubmitScoreById(id, score);
    }

    #endregion

    #region GooglePlay Achievements

    void ShowAchievementsUI()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor) return;

		if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(ShowAchievementsUI);
            return;
        }

        GooglePlayManager.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Skipped in the editor; when offline it signs in first, after which achievements are
    /// requested both by the queued call and by SendConnect.
    /// </summary>
    void LoadAchievements()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor) return;

		if (!GooglePlayConnection.Instance.IsConnected)
        {
            Login(LoadAchievements);
            return;
        }

        GooglePlayManager.instance.LoadAchievements();
    }

    void ResetAchievements()
    {
        // Resets all achievements only while connected; offline calls are ignored without signing
        // in.
        if (!GooglePlayConnection.Instance.IsConnected) return;

        GooglePlayManager.Instance.ResetAllAchievements();
    }

    /// <summary>
    /// Broadcasts LoadAchievementsComplete only on success; failures produce no broadcast.
    /// </summary>
    private void ActionAchievementsLoaded(GooglePlayResult result)
    {
        if (result.IsSucceeded)
        {
            EventManager.Broadcast(EVENT.LoadAchievementsComplete);
        }
        else
        {
        }
    }

    #endregion
}
