/*
 * Handles PlayFab user-data responses that carry a PlayFabData tag. For a save request, it
 * compares the local and server save versions, then either uploads the local save or broadcasts
 * the server copy as SaveGame. For a load request, it broadcasts the stored string as LoadGame.
 * Awake subscribes the handler, so this component must be awake before the response is broadcast.
 * Uploads whose version is a nonzero multiple of 100 also write a backup copy under a separate
 * key.
 */
using UnityEngine;
using PlayFab.ClientModels;
using JsonFx.Json;
using PlayFab;

public class PlayFabCustom : MonoBehaviour
{
	public enum EVENT
	{
		LoadGame,
		SaveGame,
	}
	public void Awake()
	{
		EventManager.AddListener<GetUserDataResult>(PlayFabManager.RESPONSE_EVENT.GetUserDataResult, GetUserDataResult);
	}
	
	void ResponseLoginError(PlayFabError error)
	{
		PlayFabManager.Instance.IsLogin = false;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginResult);
	}
	void ResponseLinkError(PlayFabError error)
	{
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginResult);
	}
	
	void GetUserDataResult(GetUserDataResult result)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		
		// Responses not tagged with PlayFabData carry no save or load request, so after hiding the
		// loading UI they are ignored.
		if(!(result.CustomData is PlayFabData))
		{
			return;
		}
		
		PlayFabData customData = (PlayFabData) result.CustomData;
		switch (customData.Kind)
		{
		case PlayFabData.KIND.User_Save:	
			if(result.Data.ContainsKey(customData.Key))// 데이터 있음
			{
				// 우리가 알고 있는 마지막 버전이 있는지 확인한다.
				SaveData loadData		= JsonFx.Json.JsonReader.Deserialize<SaveData>(customData.Data);
				SaveData serverData	= JsonFx.Json.JsonReader.Deserialize<SaveData>(result.Data[customData.Key].Value);
				// The local save wins only when its version is strictly newer. On equal versions
				// or a newer server copy, the server string is broadcast instead; for example,
				// local 12 against server 12 broadcasts.
				if (loadData.save_version > serverData.save_version) 
				{
					SaveDataLocalToServer (customData);
				}else
				{
					EventManager.Broadcast<string>(PlayFabCustom.EVENT.SaveGame, result.Data[customData.Key].Value);
				}
				return;
			}
			else
			{
				SaveDataLocalToServer (customData);
				return;
			}

		case PlayFabData.KIND.User_Load:	
			if(result.Data.ContainsKey(customData.Key))// 데이터 있음
			{
				EventManager.Broadcast<string>(PlayFabCustom.EVENT.LoadGame, result.Data[customData.Key].Value);
				return; 
			}
			break;
		}
	}

	void SaveDataLocalToServer(PlayFabData data)
	{
		SaveData loadData		= JsonFx.Json.JsonReader.Deserialize<SaveData>(data.Data);
		PlayFabManager.Instance.RequestUpdateUserData(data.Key, data.Data);
		// For example, version 200 uploads and also backs up, while 150 or 0 only uploads.
		if((loadData.save_version %100 == 0) && (loadData.save_version >= 100))
		{
			BackupSavePlayFab(data.Data);//매 100 회마다 서버에 또 하나의 사본을 생성하여 복구에 용이하게 해준다.
		}			
	}

	void BackupSavePlayFab(string data)
	{
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}
		PlayFabManager.Instance.RequestUpdateUserData(PlayFabManager.Instance.GetKey("BACKUP"), data); // 마지막 세이브를 유지한다.
	}
	
	void ResponseGetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserResult result)
	{
		if(null == result.Leaderboard)
		{
			return;
		}
		
		PlayFabCenter.currentScore_update = true;
	}	
	
	void OnError(PlayFabError error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
	}
}
