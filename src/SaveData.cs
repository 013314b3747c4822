/*
 * Holds one player's save state as public fields and copies it to and from a UserData object,
 * field by field. CopyTo pushes the fields into UserData and CopyFrom pulls them back. Both hand
 * the artifact list to CopyArtifact, which rebuilds the target list from clones, while every other
 * field is assigned directly.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class SaveData
{
    //서버에서 관리하는 아이템

    public bool isBan = false;

    public int save_version = 0;    //데이터 버전
    public int gem = 0; //유료 재화
    public long star = 0; //무료 재화
    public int item_auto = 0; //자동 아이템 횟수
    public int item_x5 = 0; //5배 아이템 횟수
    public int item_10x = 0;    //10배 아이템 횟수
    public int item_booster = 0; //부스터 아이템 횟수
    public long bestscore = 0;  //전체 기록 점수
    public long weeklyscore = 0;  //주간 기록 점수 
    public int bestcombo = 0;   //최고 콤보 점수
    public int bestrank = 0;    //현재 순위
    public int friend_count = 0;    //친구 수
    public double server_time = 0;
    public double quit_time = 0;
    public double play_time = 0;
    public double total_time = 0;

    public double reward_time = 0;
    public float rank_reward_remain_time = 0;
    public bool rank_reward_update = false;
    public bool isLuckyTime = false;
    public bool isChangeName = false;
    public bool isShowIntro = false;
    public bool isFBLike = false;
    public bool isNoBanner = false;
    public bool isPurchase = false;
    public bool isReview = false;
    public bool isPrivacy = false;
    public bool isVibration = false;

    public long bestscoreOld = 0;   //마이그레이션 과거 점수 
    public long coinOld = 0;    //마이그레이션 과거 코인
    
    //아이템데이터(로컬로 관리하는 아이템)
    public int pet1Level = 0;
    public int pet2Level = 0;
    public int pet3Level = 0;
    public int pet4Level = 0;

    public float fairyExp = 0;
    public float pet1Exp = 0;
    public float pet2Exp = 0;
    public float pet3Exp = 0;
    public float pet4Exp = 0;    

    //서버에서 내려줄 유저 정보
    public string display_name = string.Empty;
    public string locale = string.Empty;
    public string device = string.Empty;
    public string join_date = string.Empty;
    public string account = string.Empty;

    /// <summary>
    /// These defaults apply to a new save: world_level, world_exp, world_exp_old and fairyLevel
    /// start at 1, lucky_seed starts at 5, and notifications and high quality start switched on.
    /// </summary>
    public int world_level = 1; //월드레벨
    public long world_exp = 1;  //월드경험치(새로운값)
    public long world_exp_old = 1; //월드경험치(이전값)
    public string last_save = string.Empty; //마지막 저장일
    public int lucky_seed = 5;  //럭키 시드(복권)
    public bool isNotification = true;  //알림여부
    public bool isHighQuality = true;  //해상도
    public int fairyLevel = 1;  //요정
    public List<string> use_coupon = new List<string>();    //사용한 쿠폰
    public List<ArtifactData> artifactList = new List<ArtifactData>();  //아티펙트

    /// <summary>
    /// Secure타입에 적용
    /// </summary>
    public void CopyTo(UserData data)
    {
        // Each scalar is assigned directly. use_coupon is assigned by reference, so afterwards
        // both objects share one coupon list, and a coupon added through either one appears in the
        // other.
        data.save_version = this.save_version;
        data.display_name = this.display_name;
        data.locale = this.locale;
        data.device = this.device;
        data.join_date = this.join_date;
        data.account = this.account;
        data.fairyLevel = this.fairyLevel;
        data.pet1Level = this.pet1Level;
        data.pet2Level = this.pet2Level;
        data.pet3Level = this.pet3Level;
        data.pet4Level = this.pet4Level;
        data.fairyExp = this.fairyExp;
        data.pet1Exp = this.pet1Exp;
        data.pet2Exp = this.pet2Exp;
        data.pet3Exp = this.pet3Exp;
        data.pet4Exp = this.pet4Exp;
        data.world_level = this.world_level;
        data.world_exp = this.world_exp;
        data.world_exp_old = this.world_exp_old;
        data.gem = this.gem;
        data.star = this.star;
        data.item_auto = this.item_auto;
        data.item_x5 = this.item_x5;
        data.item_10x = this.item_10x;
        data.item_booster = this.item_booster;
        data.friend_count = this.friend_count;
        data.bestscore = this.bestscore;
        data.weeklyscore = this.weeklyscore;
        data.bestcombo = this.bestcombo;
        data.bestrank = this.bestrank;
        data.server_time = this.server_time;
        data.quit_time = this.quit_time;
        // isBan is copied to UserData here, but CopyFrom does not read it back, so a SaveData
        // keeps its own isBan when it is refreshed from UserData.
        data.isBan = this.isBan;
        data.last_save = this.last_save;
        data.play_time = this.play_time;
        data.total_time = this.total_time;
        data.reward_time = this.reward_time;
        data.rank_reward_remain_time = this.rank_reward_remain_time;
        data.rank_reward_update = this.rank_reward_update;
        data.lucky_seed = this.lucky_seed;
        data.isLuckyTime = this.isLuckyTime;
        data.isChangeName = this.isChangeName;
        data.isShowIntro = this.isShowIntro;
        data.isFBLike = this.isFBLike;
        data.isNoBanner = this.isNoBanner;
        data.isPurchase = this.isPurchase;
        data.isReview = this.isReview;
        data.isPrivacy = this.isPrivacy;
        data.isNotification = this.isNotification;
        data.isHighQuality = this.isHighQuality;
        data.isVibration = this.isVibration;
        data.bestscoreOld = this.bestscoreOld;
        data.coinOld = this.coinOld;
        data.use_coupon = this.use_coupon;
        // Artifacts, by contrast, are rebuilt element by element, so the two artifact lists remain
        // separate list instances.
        CopyArtifact(this.artifactList, data.artifactList);
    }

	/// <summary>
	/// Reverses CopyTo and takes its values from UserData. A field added to one method must also be
	/// added to the other and to UserData, or it will not round-trip.
	/// </summary>
	public void CopyFrom(UserData data)
    {
        this.save_version = data.save_version;
        this.display_name = data.display_name;
        this.locale = data.locale;
        this.device = data.device;
        this.join_date = data.join_date;
        this.account = data.account;
        this.fairyLevel = data.fairyLevel;
        this.pet1Level = data.pet1Level;
        this.pet2Level = data.pet2Level;
        this.pet3Level = data.pet3Level;
        this.pet4Level = data.pet4Level;
        this.fairyExp = data.fairyExp;
        this.pet1Exp = data.pet1Exp;
        this.pet2Exp = data.pet2Exp;
        this.pet3Exp = data.pet3Exp;
        this.pet4Exp = data.pet4Exp;
        this.world_level = data.world_level;
        this.world_exp = data.world_exp;
        this.world_exp_old = data.world_exp_old;
        this.gem = data.gem;
        this.star = data.star;
        this.item_auto = data.item_auto;
        this.item_x5 = data.item_x5;
        this.item_10x = data.item_10x;
        this.item_booster = data.item_booster;
        this.friend_count = data.friend_count;
        this.bestscore = data.bestscore;
        this.weeklyscore = data.weeklyscore;
        this.bestcombo = data.bestcombo;
        this.bestrank = data.bestrank;
        this.server_time = data.server_time;
        this.quit_time = data.quit_time;
        this.last_save = data.last_save;
        this.play_time = data.play_time;
        this.total_time = data.total_time;
        this.reward_time = data.reward_time;
        this.rank_reward_remain_time = data.rank_reward_remain_time;
        this.rank_reward_update = data.rank_reward_update;
        this.lucky_seed = data.lucky_seed;
        this.isLuckyTime = data.isLuckyTime;
        this.isChangeName = data.isChangeName;
        this.isShowIntro = data.isShowIntro;
        this.isFBLike = data.isFBLike;
        this.isNoBanner = data.isNoBanner;
        this.isPurchase = data.isPurchase;
        this.isReview = data.isReview;
        this.isPrivacy = data.isPrivacy;
        this.isNotification = data.isNotification;
        this.isHighQuality = data.isHighQuality;
        this.isVibration = data.isVibration;
        this.bestscoreOld = data.bestscoreOld;
        this.coinOld = data.coinOld;
        // Shares the list instance, just as CopyTo does.
        this.use_coupon = data.use_coupon;
        CopyArtifact(data.artifactList, this.artifactList);
    }

    /// <summary>
    /// 리스트 구조가 복잡해서 함수 별도로 뺌.
    /// </summary>
    public void CopyArtifact(List<ArtifactData> from, List<ArtifactData> to)
    {
        // Clearing first makes the target an exact copy of the source rather than an append. Order
        // is kept index by index, and each entry is the element's Clone() result rather than the
        // same object.
        to.Clear();
        for (int i = 0; i < from.Count; i++)
        {
            to.Add(from[i].Clone());
        }
    }
}
