using UnityEngine;

using System.Xml.Serialization;

/// <summary>
/// AdColony rewarded video. Shown when it receives the ShowVideo event, and it reports back through
/// Kiwi_Common.FinishVideo.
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
        // Configure is called from Start so that Kiwi_Common.Instance, which is set in Awake,
        // already exists.
        SetConfigue();
    }

    void SetConfigue()
    {
        AdColony.Configure(Kiwi_Common.Instance.client_version.ToString(), appID, new string[] { zoneID });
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
    /// Music is restored and the result goes to Kiwi_Common, which hands it to the PlayVideo caller.
    /// </summary>
    void OnVideoFinished(bool isFinish)
    {
        if(Kiwi_Common.Instance != null)
        {
            KiwiDefines.SetVolumeMusic(KiwiDefines.isBGM);
            Kiwi_Common.Instance.FinishVideo(isFinish);
        }
    }
}
