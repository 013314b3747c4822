using UnityEngine;

using System.Xml.Serialization;

/// <summary>
/// AdColony rewarded video. Shown when it receives the ShowVideo event, and it reports back through
/// KiwiCommon.FinishVideo.
/// </summary>
public class Kiwi_AdColony : MonoBehaviour
{
    /// <summary>
    /// Application, Kind of making objects in the event
    /// </summary>
    public enum EVENT
    {
        ShowVideo,
    }

    public static string appID = "YOUR_ADCOLONY_APP_ID";
    public static string zoneID = "YOUR_ADCOLONY_ZONE_ID";

    public static bool IsAvail()
    {
        return AdColony.IsVideoAvailable(zoneID);
    }

    void Awake()
    {
        EventManager.AddListener(EVENT.ShowVideo, ShowVideo);
    }

    void Start()
    {
        // Configure is called from Start so that KiwiCommon.Instance, which is set in Awake,
        // already exists.
        SetConfigue();
    }

    void SetConfigue()
    {
        AdColony.Configure(KiwiCommon.Instance.client_version.ToString(), appID, new string[] { zoneID });
        AdColony.OnVideoFinished = OnVideoFinished;
    }

    void CheckZone()
    {

    }

    void ShowVideo()
    {
        if (IsAvail() == false)
        {
            return;
        }
        AdColony.ShowVideoAd(zoneID);
    }


    /// <summary>
    /// Music is restored only when a caller is waiting. The callback is cleared after use so it
    /// fires only once.
    /// </summary>
    void OnVideoFinished(bool isFinish)
    {
        if(KiwiCommon.Instance.FinishVideo != null)
        {
            KiwiDefines.SetVolumeMusic(KiwiDefines.isBGM);
            KiwiCommon.Instance.FinishVideo(isFinish);
            KiwiCommon.Instance.FinishVideo = null;
        }
    }
}
