/*
 * Connects the game's event system to Game Center sign-in and the achievements screen. Start
 * subscribes handlers for the Login and ShowAchievementsUI events and hooks GameCenterManager's
 * auth callback. A caller that needs a signed-in player stores a follow-up in
 * Kiwi_Common.LoginAction through Login(action). SendConnect runs that follow-up right away if the
 * player is already authenticated, or later from OnAuthFinished after GameCenterManager.Init
 * succeeds. A failed sign-in broadcasts LOGIN_FAIL and leaves any stored action in place.
 */
using UnityEngine;


using JsonFx.Json;

public class KiwiIOS_GameCenter : MonoBehaviour
{
    public enum EVENT
    {
        Login,
        ShowAchievementsUI,
        ShowLeaderBoardsUI,
        ShowSavedGamesUI,
        LoadAchievements,
        LoadAchievementsComplete,
        ResetAchievements,
        UpdateScore,

        SaveGame,
        LoadGame,
        SaveGameResult,
        LoadGameResult,
    }

    void Start()
    {
        EventManager.AddListener(EVENT.Login, Login);
        EventManager.AddListener(EVENT.ShowAchievementsUI, ShowAchievementsUI);

        GameCenterManager.OnAuthFinished += OnAuthFinished;
    }

    #region GameCenter Init

    private void OnAuthFinished(bool success)
    {
        if (success)
            SendConnect();
        else
            EventManager.Broadcast(Kiwi_Common.EVENT.LOGIN_FAIL);
    }

    /// <summary>
    /// Runs the pending login action at most once and clears it, then announces success.
    /// </summary>
    private void SendConnect()
    {
        if (Kiwi_Common.LoginAction != null) { Kiwi_Common.LoginAction(); }
        Kiwi_Common.LoginAction = null;

        EventManager.Broadcast(Kiwi_Common.EVENT.LOGIN_SUCCESS);
    }

    private void Login()
    {
        if (GameCenterManager.IsPlayerAuthenticated)
            SendConnect();
        else
            GameCenterManager.Init();
    }

    private void Login(System.Action action)
    {
        Kiwi_Common.LoginAction = action;
        Login();
    }

    #endregion

    #region GameCenter Achievements

    /// <summary>
    /// Sent on every platform (MenuLobby); only an iPhone has Game Center.
    /// </summary>
    void ShowAchievementsUI()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer) return;

        // When no player is signed in, the method queues itself as the login action. After
        // sign-in, SendConnect calls it again and it reaches ShowAchievements.
        if (!GameCenterManager.IsPlayerAuthenticated)
        {
            Login(ShowAchievementsUI);
            return;
        }

        GameCenterManager.ShowAchievements();
    }

    #endregion
}
