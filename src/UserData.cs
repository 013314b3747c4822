/*
 * Holds the player's whole profile as a lazily created singleton and moves it between an
 * ObscuredPrefs string and PlayFab user data. Load reads the local JSON, resets fields to defaults
 * and copies a deserialized SaveData over this object. Save bumps save_version, serializes through
 * SaveData and writes locally before optionally contacting PlayFab, where PlayFabCustom decides by
 * version whether to upload. Fairy and pet state lives in five parallel level and exp fields that
 * the kind-based getters and setters switch over, while CSVData tables supply shop, pet store,
 * artifact and fairy definitions.
 */
using UnityEngine;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using JsonFx.Json;

public class UserData
{
	private static UserData instance = null;
	/// <summary>
	/// Created on first access, and Init then runs once, so the shop lists reflect CSVData as it
	/// stands at that first access.
	/// </summary>
	public static UserData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UserData();
				instance.Init();
			}
			return instance;
		}
	}
	// 기본 데이터
	public string display_name = string.Empty;
	public bool isBan = false;
	/// <summary>
	/// Incremented by each Save that passes its guards. PlayFabCustom compares it with the server
	/// copy and makes a backup at nonzero multiples of 100.
	/// </summary>
	public int save_version = 0;				// 세이브 횟수
	public string locale = string.Empty;		// 사용자 언어
	public string device = string.Empty;		// 사용자 기기
	public string join_date = string.Empty;		// 계정 생성 날짜
	public string account = string.Empty;		// 이전의 계정 정보
	public double server_time = 0;				// 마지막 서버 접속 시간
	public double quit_time = 0;				// 마지막 앱 종료 시간
	public double play_time = 0;				// 현재 플레이 시간
	public double total_time = 0;				// 총 플레이 시간
	
	// 성장
	public ObscuredInt fairyLevel = 1;
	public ObscuredInt pet1Level = 0;
	public ObscuredInt pet2Level = 0;
	public ObscuredInt pet3Level = 0;
	public ObscuredInt pet4Level = 0;
	public ObscuredFloat fairyExp = 0.0f;
	public ObscuredFloat pet1Exp = 0.0f;
	public ObscuredFloat pet2Exp = 0.0f;
	public ObscuredFloat pet3Exp = 0.0f;
	public ObscuredFloat pet4Exp = 0.0f;
	
	// 월드 레벨
	public ObscuredInt world_level = 1;
	public ObscuredLong world_exp = 0;
	public ObscuredLong world_exp_old = 0;
	
	// 재화
	public ObscuredInt gem = 0;					// 유료 재화
	public ObscuredLong star = 0;				// 무료 재화
	
	// 아이템
	public ObscuredInt	item_auto = 0;			// 자동배치 횟수
	public ObscuredInt	item_x5 = 0;				// 블록 선택 5배 횟수
	public ObscuredInt	item_booster = 0;			// 부스터	
	public ObscuredInt	item_10x = 0;			// 현재 미사용
	
	// 점수
	public ObscuredLong bestscore = 0;			// 최고 기록
	public ObscuredLong bestscoreOld = 0;			// 최고 기록
	public ObscuredLong weeklyscore = 0;			// 주간 기록
	public ObscuredLong coinOld = 0;			// 코인 기록
	public ObscuredInt bestcombo = 0;			// 최고 콤보
	public ObscuredInt bestrank = 0;			// 최고 기록 순위
	
	//랭킹 리셋까지 타이머
	public float rank_reward_remain_time=0.0f;

	public bool rank_reward_update=false;

	public ObscuredInt friend_count = 0;	// 친구 수
	
	// 리워드 관련
	public double reward_time = (60f *60f); // default value 
	
	// 세이브 관련
	public string last_save = string.Empty;		// 마지막 저장 날짜

	//이벤트 목록//
	//운명의 장
	public int lucky_seed = 5;
	public bool isLuckyTime = false;	//오늘 운명의 장 플레이 했는가?
	public bool isChangeName = false;	//이름을 바꾸었는가?
	public bool isShowIntro = false;	//튜토리얼을 보여주었는가?
	public bool isFBLike = false;		//페북 좋아요를 했는가?
	public List<string> use_coupon = new List<string>();			// 사용한 쿠폰. PF Key
	public List<ShopGemBase> shopGemList = new List<ShopGemBase>();
	public List<ShopItemBase> shopItemList = new List<ShopItemBase>();

	public bool isNotification = true;	//푸쉬온오프
	public bool isHighQuality = true;	//이펙트 온오프
	public bool isNoBanner = false;		//상점에서 광고없에기 구매했는지
	public bool isPurchase = false;		// 구매는 했는지
	public bool isVibration = true;		// 진동
	public bool isReview = false;		// 리뷰를 남겼는지 여부
	public bool isPrivacy = false;		// 리더보드 동의
	public bool isToggleAuto	= false;	// 오토 사용
	public bool isToggleX5		= false;	// 5배 사용
	public bool isToggleBooster	= false;	// 부스터 사용
	
	//아티팩트
	public List<ArtifactData> artifactList = new List<ArtifactData>();
	/// <summary>
	/// Keeps Init from reassigning the shop lists if it is called again on the same instance.
	/// </summary>
	bool isInit = false;
	
	public void Init()
	{
		if(isInit)
		{
			return;
		}
		isInit = true;
		shopGemList = CSVData.ShopGemList;
		shopItemList = CSVData.ShopItemList;
	}
	
	// 친구 수 가져오기
	public int GetFriendsCount()
	{
		// With no friends list loaded, the cached count is zeroed rather than left at an old
		// value.
		if(null == PlayFabCenter.friendsList)
		{
			friend_count = 0;
			return 0;
		}
		friend_count = PlayFabCenter.friendsList.Count;
		return friend_count;
	}
	
	// 펫 샵 정보
	public PetStoreBase GetPetStoreBase(PetStoreBase.KIND kind)
	{
		// List.Find returns null when no row matches the kind.
		return CSVData.PetStoreList.Find(delegate(PetStoreBase PetStoreBase) { return PetStoreBase.GetKind() == kind; });
	}
	
	// 장착된 아티팩트 구조체
	public ArtifactBase GetEquipArtifact(ArtifactBase.KIND kind)
	{
		// Only ownership is checked against artifactList. The returned definition comes from the
		// CSV table, and null means the player holds no artifact of that kind.
		ArtifactData artifact = artifactList.Find(delegate(ArtifactData ArtifactData) { return ArtifactData.kind == kind; });
		if(null == artifact)
		{
			return null;
		}
		
		return GetArtifactBase(kind);
	}
	// 아티팩트 구조체
	public ArtifactBase GetArtifactBase(ArtifactBase.KIND kind)
	{
		return CSVData.ArtifactList.Find(delegate(ArtifactBase ArtifactBase) { return ArtifactBase.GetKind() == kind; });
	}
	
	public FairyBase GetFairyBase(KiwiDefines.FAIRY_KIND kind)
	{
		// Combines the kind's CSV key with the player's current level from GetFairyLevel.
		return CSVData.GetFairyBase(CSVData.FairyKindToKey(kind), GetFairyLevel(kind));
	}
	public int GetGrowScore()
	{
		// The ObscuredInt fields convert to int for the addition; for example, levels 3, 2, 0, 0
		// and 1 give 6.
		return fairyLevel + pet1Level + pet2Level + pet3Level + pet4Level;
	}
	public void SetFairyLevel(KiwiDefines.FAIRY_KIND kind, int level)
	{
		// Kinds outside the five cases are ignored without any change.
		switch(kind)
		{
		case KiwiDefines.FAIRY_KIND.Fairy:
			fairyLevel = level;
			break;
		case KiwiDefines.FAIRY_KIND.Pet1:
			pet1Level = level;
			break;
		case KiwiDefines.FAIRY_KIND.Pet2:
			pet2Level = level;
			break;
		case KiwiDefines.FAIRY_KIND.Pet3:
			pet3Level = level;
			break;
		case KiwiDefines.FAIRY_KIND.Pet4:
			pet4Level = level;
			break;
		}
	}
	
	public int GetFairyLevel(KiwiDefines.FAIRY_KIND kind)
	{
		switch(kind)
		{
		case KiwiDefines.FAIRY_KIND.Fairy:
			return fairyLevel;
		case KiwiDefines.FAIRY_KIND.Pet1:
			return pet1Level;
		case KiwiDefines.FAIRY_KIND.Pet2:
			return pet2Level;
		case KiwiDefines.FAIRY_KIND.Pet3:
			return pet3Level;
		case KiwiDefines.FAIRY_KIND.Pet4:
			return pet4Level;
		}
		// -1 marks a kind outside the five handled ones.
		return -1;
	}
	
	public void SetFairyEXP(KiwiDefines.FAIRY_KIND kind, float exp)
	{
		// Exp is clamped to the range 0–100 before storing, so 130 becomes 100 and -5 becomes 0.
		if(exp > 100.0f)
		{
			exp = 100.0f;
		}
		if(exp < 0.0f)
		{
			exp = 0.0f;
		}
		switch(kind)
		{
		case KiwiDefines.FAIRY_KIND.Fairy:
			fairyExp = exp;
			break;
		case KiwiDefines.FAIRY_KIND.Pet1:
			pet1Exp = exp;
			break;
		case KiwiDefines.FAIRY_KIND.Pet2:
			pet2Exp = exp;
			break;
		case KiwiDefines.FAIRY_KIND.Pet3:
			pet3Exp = exp;
			break;
		case KiwiDefines.FAIRY_KIND.Pet4:
			pet4Exp = exp;
			break;		
		}
	}
	
	public float GetFairyExp(KiwiDefines.FAIRY_KIND kind)
	{
		switch(kind)
		{
		case KiwiDefines.FAIRY_KIND.Fairy:
			return fairyExp;
		case KiwiDefines.FAIRY_KIND.Pet1:
			return pet1Exp;
		case KiwiDefines.FAIRY_KIND.Pet2:
			return pet2Exp;
		case KiwiDefines.FAIRY_KIND.Pet3:
			return pet3Exp;
		case KiwiDefines.FAIRY_KIND.Pet4:
			return pet4Exp;		
		}
		// Unknown kinds read as 0, unlike GetFairyLevel, which returns -1.
		return 0.0f;
	}
	
	public FairyBase GetFairyBase(KiwiDefines.FAIRY_KIND kind, int level)
	{
		return CSVData.GetFairyBase(CSVData.FairyKindToKey(kind), level);
	}

	public int GetFairyLevelMax(KiwiDefines.FAIRY_KIND kind)
	{
		// The maximum level is the row count under the kind's CSV key.
		return CSVData.GetListCount(CSVData.FairyKindToKey(kind));
	}
	

	
	/// <summary>
	/// Returns fields to their initializer values before a load. The shop lists, isReview, the
	/// three toggles and isInit are left as they are.
	/// </summary>
	void ResetData()
	{		
		display_name = string.Empty;
		save_version = 0;
		locale = string.Empty;		// 사용자 언어
		device = string.Empty;
		join_date = string.Empty;		// 계정 생성 날짜
		account = string.Empty;		// 이전의 계정 정보
		
		fairyLevel		= 1;
		pet1Level		= 0;
		pet2Level		= 0;
		pet3Level		= 0;
		pet4Level		= 0;
		
		fairyExp		= 0.0f;
		pet1Exp			= 0.0f;
		pet2Exp			= 0.0f;
		pet3Exp			= 0.0f;
		pet4Exp			= 0.0f;
		
		world_level = 1;
		world_exp		= 0;
		world_exp_old		= 0;		
		
		gem				= 0;
		star			= 0;
		
		bestscore		= 0;
		weeklyscore		= 0;
		bestcombo		= 0;
		bestrank = 0;
		friend_count = 0;
		
		server_time 	= 0;
		quit_time 		= 0;
		play_time 		= 0;
		reward_time		= 60f * 60f;
		total_time		= 0;
				
		item_auto 		= 0;
		item_x5 		= 0;
		item_booster 	= 0;
		item_10x 		= 0;
		
		bestscoreOld	= 0;
		coinOld			= 0;
		
		rank_reward_remain_time=0.0f;
		rank_reward_update=false;

		lucky_seed = 5;
		
		isChangeName = false;
		isLuckyTime = false;
		isShowIntro = false;
		isFBLike = false;
		
		isNotification		= true;	
		isHighQuality		= true;	
		isNoBanner			= false;
		isPurchase			= false;
		isVibration			= true;
		
		isBan = false;
		isPrivacy = false;
			
		last_save = string.Empty;
		
		use_coupon = new List<string>();

		artifactList = new List<ArtifactData>();
	}	
	
	public void Load()
	{
		string saveData = string.Empty;
		saveData = GetSaveData();
		ResetData();

		if (string.IsNullOrEmpty (saveData)) 
		{
			// With no local save, a default profile is written first and read back; if Save
			// returns early (hacking, ban, no scene) the second read is still empty and the reset
			// defaults stay.
			Save ("Load", true);
			// The default profile written above carries save_version 1, because Save increments
			// the reset value of 0.
			saveData = GetSaveData();
			if (string.IsNullOrEmpty (saveData))
				return;
		}

		SaveData currentSaveData = JsonFx.Json.JsonReader.Deserialize<SaveData>(saveData);		
		
		if(pet3Level == -1)
		{
			pet3Level = 0;
		}
		
		if(pet4Level == -1)
		{
			pet4Level = 0;
		}
		
		// A stored pet3Level or pet4Level of -1 is normalized to 0 before the values are copied
		// onto this object.
		if(currentSaveData.pet3Level == -1)
		{
			currentSaveData.pet3Level = 0;
		}
		
		if(currentSaveData.pet4Level == -1)
		{
			currentSaveData.pet4Level = 0;
		}
		currentSaveData.CopyTo(this);
	}
	
	public void Save(string save_point="empty", bool is_last_save = true)
	{
		// Saving stops here when the hacking flag is set, the player is banned or no Kiwi_Scene
		// exists, and in those cases save_version does not advance.
		if(KiwiDefines.is_hacking)
		{				
			return;
		}
		
		if(isBan)
		{				
			return;
		}
		
		if(null == Kiwi_Scene.Instance)
		{
			return;
		}

		// Incremented before serializing so the stored JSON and the server comparison both see the
		// new count; for example, 41 becomes 42 in this object and in the upload.
		save_version++;
		
		locale = Application.systemLanguage.ToString();
		device = Application.platform.ToString();
		// Uses the device's local clock in a month-first format.
		last_save = System.DateTime.Now.ToString ("MM/dd/yyyy H:mm:ss");
		
		SaveData save = new SaveData();
		// Serialization goes through SaveData, so only the fields SaveData carries reach storage.
		save.CopyFrom(this);
		string data = JsonFx.Json.JsonWriter.Serialize(save);
		
		Save(data, save_point, is_last_save);
	}	
	
	/// <summary>
	/// Writes an already serialized string. Once past the guards, the local write happens before
	/// any network step, so a skipped upload still leaves the local save current.
	/// </summary>
	public void Save(string data, string save_point, bool is_last_save = true)
	{
		if(string.IsNullOrEmpty(data))
		{
			return;
		}

		if(KiwiDefines.is_hacking)
		{				
			return;
		}
		
		if(isBan)
		{				
			return;
		}		
		ObscuredPrefs.SetString (KiwiDefines.SaveKey, data);
		ObscuredPrefs.Save ();

		// On quit, only the local copy is written and no PlayFab request is made.
		if(save_point == "OnApplicationQuit")
		{
			return;
		}
		
		// With is_last_save set, the server copy is read and compared by version in PlayFabCustom.
		// Otherwise the string overwrites the server copy directly.
		if(is_last_save)
		{
			LastVersionSavePlayFab (data);
		} 
		else 
		{
			CurrentSavePlayFab (data);
		}
	}

	void LastVersionSavePlayFab(string data)
	{
		// Both upload paths do nothing while logged out; the local write has already happened by
		// then.
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}
		PlayFabData customData	= new PlayFabData();
		customData.Kind			= PlayFabData.KIND.User_Save;
		customData.Key			= KiwiDefines.SaveKey;
		customData.Data			= data;
		// The local data travels inside PlayFabData so the response handler can compare versions
		// and choose between uploading and broadcasting.
		PlayFabManager.Instance.RequestGetUserData(customData); // 최신 버전 세이브와 비교한다.
	}

	void CurrentSavePlayFab(string data)
	{
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}
		PlayFabManager.Instance.RequestUpdateUserData(KiwiDefines.SaveKey, data); // 마지막 세이브를 유지한다.
	}

	//서버에 최고 점수 저장
	public void SaveTopScore(long score)
	{
		if(KiwiDefines.is_hacking)
		{				
			return;
		}

		if(isBan)
		{				
			return;
		}		
		
		if(score <= 0)
		{
			return;
		}

		// Capping at 2,000,000,000 keeps the int cast below within int range (at most
		// 2,147,483,647); for example, 3,000,000,000 is sent as 2,000,000,000.
		if(score >= 2000000000)
		{
			score = 2000000000;
		}
		
		// weeklyscore only rises here. With 500 stored and a score of 300, the stored value stays
		// 500, but 300 is still uploaded.
		if(weeklyscore < score)
		{
			weeklyscore = score;
		}
		UploadScore((int)score);
	}
	
	public void UploadScore(int score)
	{
		if(KiwiDefines.is_hacking)
		{				
			return;
		}
		
		if(isBan)
		{				
			return;
		}
		
		if(score <= 0)
		{
			return;
		}
		
		// The statistic is sent only after the player has agreed to the leaderboard through
		// isPrivacy.
		if(!isPrivacy)
		{
			return;
		}
		
		PlayFabManager.Instance.RequestUpdatePlayerStatistics(KiwiDefines.TopScore,  score);
	}

	 public string GetSaveData() 
	{
		// Load treats a null or empty result as having no local save.
		string saveData = ObscuredPrefs.GetString(KiwiDefines.SaveKey);
		return saveData;
	}
	
	public void Reset()
	{
		// Only the stored local string is removed; the fields in memory and the PlayFab copy stay
		// as they are.
		ObscuredPrefs.DeleteKey(KiwiDefines.SaveKey);
	}
}
