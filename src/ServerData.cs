using System.Collections.Generic;
using JsonFx.Json;

public class UserBanList
{
    public List<string> playFabIds;
}

/// <summary>
/// 쿠폰 및 광고 여부 완료 관련 함수
/// </summary>
public class ServerData
{
    //강제 버전 업
    public static float version = 0;
    //서버에서 관리중인 쿠폰
    public static Dictionary<string, int> coupon = new Dictionary<string, int>();

    /// <summary>
    /// 광고 시청 여부 관련(신규 시스템)
    /// </summary>
    public static List<KiwiVideo.KIND> video = new List<KiwiVideo.KIND>();
    public static UserBanList ban_list = null;

    /// <summary>
    /// Fallback ad-provider order, used only while no server order has been set. A later SetVideo
    /// replaces it.
    /// </summary>
    public static void InitVideo()
    {
        if (video.Count > 0)
            return;

        KiwiVideo temp = new KiwiVideo();
        temp.kind = new List<KiwiVideo.KIND>();
        temp.kind.Add(KiwiVideo.KIND.UnityAds);
        temp.kind.Add(KiwiVideo.KIND.AppLovin);
        temp.kind.Add(KiwiVideo.KIND.AdColony);
        video = temp.kind;
    }

    public static void SetVideo(string data)
    {
        if (string.IsNullOrEmpty(data))
            return;

        KiwiVideo temp = null;
        try
        {
            // Parse errors are swallowed and the current provider order kept, as it is for a
            // parsed object whose kind is missing.
            temp = JsonReader.Deserialize<KiwiVideo>(data);
        }
        catch
        {

        }

        if (temp == null || temp.kind == null)
            return;

        video = temp.kind;
    }

    public static void SetCoupon(string data)
    {
        if (string.IsNullOrEmpty(data))
            return;

        // Unlike SetVideo there is no try/catch, so malformed coupon JSON throws to the caller.
        coupon = JsonReader.Deserialize<Dictionary<string, int>>(data);
    }

    public static void SetBanList(string data)
    {
        try
        {
            // On a parse failure the previous ban_list is kept. Null or empty input is not
            // filtered here.
            ban_list = JsonReader.Deserialize<UserBanList>(data);
        }
        catch
        {

        }
    }
}

public class KiwiVideo
{
    public enum KIND
    {
        UnityAds,
        AppLovin,
        AdColony,
    }

    public List<KIND> kind;
}
