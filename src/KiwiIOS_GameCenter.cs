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
}
