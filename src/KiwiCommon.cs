/*
 * Acts as the app-wide service object. The first instance to wake becomes the static Instance,
 * starts anti-cheat detectors that send a flagged player back to the title scene, and clears
 * pending local notifications. Rewarded video walks the server-supplied provider order, broadcasts
 * a show event to the first provider that is available, and stores the caller's callback in
 * FinishVideo so the video's result can arrive later. Screen sharing captures the frame in a
 * coroutine, hands it to the share dialog, then broadcasts SharePhotoComplete. Notification
 * scheduling, purchase prices and login state each branch on the runtime platform.
 */
using UnityEngine;

using System;
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class KiwiCommon : MonoBehaviour
{
    public static Action LoginAction;

    /// <summary>
    /// Appears as the version in the support mail body; string.Format renders the float 1f as "1".
    /// </summary>
    public float client_version = 1f;

    private static KiwiCommon instance = null;
    public static KiwiCommon Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A second KiwiCommon returns here before Init, so detectors and notification clearing run
        // only for the first one; the extra component stays in place, but Instance keeps pointing
        // at the first.
        if (instance != null) return;
        instance = this;

        Init();

        // Immersive mode is requested on Android only; every other platform falls through to the
        // empty default.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                SA_Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();
                break;

            default:
                break;
        }

        // Clears any local notification that is still pending when the app starts, including ones
        // queued through ScheduleLocalNotification.
        CancelAllLocalNotifications();
    }

    void Init()
    {
        OnDetector();
    }

    void OnDetector()
    {
        // One handler serves all three sources: altered protected prefs, obscured-type tampering
        // and a speed hack.
        ObscuredPrefs.onAlterationDetected = OnCheatingDetected;

        ObscuredCheatingDetector.StartDetection(OnCheatingDetected);
        SpeedHackDetector.StartDetection(OnCheatingDetected);
    }

    /// <summary>
    /// Marks the player in two places, a persisted PlayerPrefs key and the in-memory UserData flag,
    /// then sends the game to the title scene.
    /// </summary>
    void OnCheatingDetected()
    {
        PlayerPrefs.SetInt("Hacking", 1);
        UserData.Instance.isHacking = true;
        KiwiDefines.Go(KiwiSceneManager.SceneName.SceneTitle);
    }
    
    public enum VideoList
    {
        UnityAds = 0,
        AdColony,
        AppLovin,
    }
    
    public void PlayVideo(Action<bool> result)
    {
        // The callback is stored before anything is shown, because a video that starts reports
        // through FinishVideo rather than through this call. It is written through Instance, so
        // the singleton must already exist.
        KiwiCommon.Instance.FinishVideo = result;
        bool isPlayAble = false;

        // A null or empty server list skips the loop and answers false at once.
        if (ServerData.video != null && ServerData.video.Count > 0)
        {
            // Providers are tried in the server's order, and only the first available one is
            // shown. For example, with the list AppLovin, UnityAds and AppLovin not ready,
            // AppLovin is skipped and UnityAds gets ShowVideo.
            for (int i = 0; i < ServerData.video.Count; i++)
            {
                switch (ServerData.video[i])
                {
                    case KiwiVideo.KIND.UnityAds:
                        {
                            if (Kiwi_UnityAds.IsAvail())
                            {
                                isPlayAble = true;
                                EventManager.Broadcast(Kiwi_UnityAds.EVENT.ShowVideo);
                            }
                        }
                        break;
                    case  KiwiVideo.KIND.AppLovin:
                        {
                            if (Kiwi_AppLovin.IsAvail())
                            {
                                isPlayAble = true;
                                EventManager.Broadcast(Kiwi_AppLovin.EVENT.ShowVideo);
                            }
                        }
                        break;
                    case KiwiVideo.KIND.AdColony:
                        {
                            if (Kiwi_AdColony.IsAvail())
                            {
                                isPlayAble = true;
                                EventManager.Broadcast(Kiwi_AdColony.EVENT.ShowVideo);
                            }
                        }
                        break;
                }

                // Music is silenced only once a video actually starts. The early return leaves
                // result uncalled here, so the answer is left to whoever later invokes
                // FinishVideo.
                if(isPlayAble == true)
                {
                    KiwiDefines.SetVolumeMusic(0);

                    return;
                }
            }
        }

        // Reached only when no provider could play; a null result is simply skipped.
        if (isPlayAble == false && result != null)
        {
            result(false);
        }
    }

    /// <summary>
    /// Unlike PlayVideo, this ignores the server list and checks all three providers in a fixed
    /// order, so it can report true for a provider that PlayVideo would not try.
    /// </summary>
    public bool IsAVailVideo()
    {
        if(Kiwi_AppLovin.IsAvail())
        {
            return true;
        }

        if (Kiwi_UnityAds.IsAvail())
        {
            return true;
        }

        if (Kiwi_AdColony.IsAvail())
        {
            return true;
        }

        return false;
    }
    
    public void SendMail()
    {
        // The subject wraps the localized game title in brackets, and the body carries locale,
        // version and platform; for example, client_version 1f on Android ends the body with
        // "Version : 1, OS : Android]".
        string title = string.Format("[{0}]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title));
        string body = string.Format("[Locale : {0}, Version : {1}, OS : {2}]", GlobalOption.Instance.selectLanguage, client_version, Application.platform.ToString());
        UM_ShareUtility.SendMail(title, body, "help@game-studio.example");
    }

    public void SendMail(string title,string body)
    {
        // Sends the caller's text unchanged, without the locale and version line that the overload
        // above adds.
        UM_ShareUtility.SendMail(title, body, "help@game-studio.example");
    }

    #region Share
    /// <summary>
    /// Holds the most recent PlayVideo callback; each call overwrites it, so only the latest
    /// requester receives the result.
    /// </summary>
    public Action<bool> FinishVideo;

    /// <summary>
    /// Screen Capture -> Share Media
    /// </summary>
    /// <param name="msg"></param>
    public void ShareFullScreen(string msg)
    {
        // Falls back to the localized share text when msg is null or empty.
        if (string.IsNullOrEmpty(msg))
        {
            msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_ShareText);
        }

        // The rect starts at the origin and spans the whole screen, so the capture is the full
        // frame.
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        StartCoroutine(IE_ShareScreen(rect, msg));
    }

    /// <summary>
    /// wait for end of the frame read screen pixels
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    IEnumerator IE_ShareScreen(Rect rect, string msg)
    {
        // ReadPixels has to run after the frame finishes rendering, which is why the coroutine
        // waits for end of frame first.
        yield return new WaitForEndOfFrame();
        // RGB24 without mipmaps keeps only the colour channels; Apply uploads the read pixels so
        // the texture can be shared.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        // Waiting for the share coroutine keeps the texture alive until the share step completes;
        // only after that is it destroyed.
        yield return StartCoroutine(IE_SharePhoto(tex, msg));
        Destroy(tex);
    }


    /// <summary>
    /// cilck Share SharePhoto
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="msg"></param>
    public void SharePhoto(Texture2D tex, string msg)
    {
        // Nothing here destroys tex afterwards, so the texture stays the caller's to release.
        StartCoroutine(IE_SharePhoto(tex, msg));
    }

    /// <summary>
    /// display platform share dialog share photo and message
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    IEnumerator IE_SharePhoto(Texture2D tex, string msg)
    {
        if (tex == null)
            StopCoroutine("IE_SharePhoto");

        // The share call is bracketed by IsTouch(false) and IsTouch(true), and the second call
        // runs right after ShareMedia returns.
        KiwiDefines.IsTouch(false);

        yield return new WaitForEndOfFrame();

        string captionTitle = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title);
        
        // A null message is replaced with an empty string before it reaches ShareMedia.
        if (string.IsNullOrEmpty(msg))
        {
            msg = string.Empty;
        }

        UM_ShareUtility.ShareMedia(captionTitle, msg, tex);

        KiwiDefines.IsTouch(true);

        // One frame plus an end-of-frame pass elapse before SharePhotoComplete is broadcast.
        yield return null;
        yield return new WaitForEndOfFrame();

        EventManager.Broadcast(EVENT.SharePhotoComplete);
    }
    #endregion

    #region NotificationManager
    /// <summary>
    /// seconds is a delay from now; with 3600, iOS gets a fire time of DateTime.Now plus one hour
    /// and Android gets 3600 through its builder. The title reaches Android only, and other
    /// platforms schedule nothing.
    /// </summary>
    public void ScheduleLocalNotification(int id,string title, string message,int seconds)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    AndroidNotificationBuilder builder = new AndroidNotificationBuilder(id, title, message, seconds);

                    // Sound, vibration and both icons are set identically on every Android
                    // notification.
                    builder.SetSoundName("rulletreward");
                    builder.SetVibration(true);

                    builder.SetLargeIcon("rewards_star");
                    builder.SetIconName("rewards_star");
                    

                    SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(builder);
                }
                break;

            case RuntimePlatform.IPhonePlayer:
                {
                    ISN_LocalNotification notification = new ISN_LocalNotification(DateTime.Now.AddSeconds(seconds), message, true);
                    notification.SetId(id);
                    notification.Schedule();
                }
                break;
        }
    }

    public void CancelAllLocalNotifications()
    {
        // Platforms other than Android and iPhone cancel nothing.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
                break;

            case RuntimePlatform.IPhonePlayer:
                ISN_Singleton<IOSNotificationController>.instance.CancelAllLocalNotifications();
                break;
        }
    }
    #endregion

    #region In-APP
    public bool IsInAppConnected()
    {
        // The store counts as connected once the purchase inventory has loaded.
        return KiwiAOS_Purchase.IsInventoryLoaded;
    }

    public string GetInAppPrice(string SKU)
    {
        // Returns an empty string until the inventory is loaded and non-null; after that it
        // returns the store's localized price for the SKU.
        if (IsInAppConnected() == false)
        {
            return string.Empty;
        }

        if (AndroidInAppPurchaseManager.Client.Inventory == null)
        {
            return string.Empty;
        }

        return AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(SKU).LocalizedPrice;
    }
    #endregion

    #region - login -
    public bool IsPlatformLogin()
    {
        // Android reports the Play connection state, iPhone reports whether Game Center has
        // initialized, and any other platform returns false.
        switch (Application.platform)
        {
            case RuntimePlatform.Android: return SA_Singleton<GooglePlayConnection>.Instance.IsConnected;
            case RuntimePlatform.IPhonePlayer: return GameCenterManager.IsInitialized;
            default:
                break;
        }

        return false;
    }
    #endregion
    /// <summary>
    /// Event keys for EventManager; within this class only SharePhotoComplete is broadcast.
    /// </summary>
    public enum EVENT
    {
        LOGIN_SUCCESS,
        LOGIN_FAIL,

        SendLocalNotification,
        CancelLocalNotification,
        CancelLocalNotificationAll,
        
        UpdateAchievements,

        InAppConnect,
        InAppInventoryLoaded,
        PurchaseItem,
        RestoreItem,
        PurchaseItemResult,

        SharePhotoComplete,
    }

    public  enum ACHIEVEMENT_KIND
    {
        achievement_start_of_fastar,
        achievement_first_friend,
        achievement_100_combo,
        achievement_the_first_fastar_growth,
        achievement_the_first_artifacts,
        achievement_the_first_gift,
        achievement_the_first_pet_summon,
        achievement_the_first_top_100,
        achievement_the_first_top_1,
        achievement_beautiful_name,
        achievement_play_1_hour,
        achievement_combo_1000,
        achievement_100_friends,
        achievement_growth_score_100,
        achievement_10_artifacts,
        achievement_scores_1000000,
        achievement_fastar_growth_3,
        achievement_fastar_growth_4,
        achievement_fastar_growth_5,
        achievement_fastar_growth_6,
    }
}
