using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupLuckyPick : APopup {
	public GameObject btn_close;
	public GameObject btn_close2;

	public GameObject btn_play;
	public GameObject btn_stop;

	public GameObject icon_gem;

	public List<UILabel> lbList;

	public List<LuckySelectUI> selectList;

	bool isPlay = false;
	bool isStop = false;
	bool isLucky = false;

	LuckyPickBase lucky_item;

	int select_num = 1;
	int select_num_max = 5;
	float time = 0.1f;
	float time_max = 0.1f;

	private void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_close2).onClick = ClickClose;

		UIEventListener.Get (btn_play).onClick = ClickPlay;

		UIEventListener.Get (btn_stop).onClick = ClickStop;
	}

	public override void Open()
	{
		base.Open ();

		Init ();

		ShowBanner ();
	}

	private void ShowBanner()
	{
		// 유료구매 했다면 광고 노출하지 않음.
		if (UserData.Instance.isPurchase == true) {
			return;
		}

		if (UnityEngine.Random.Range (0, 3) == 0) {
			EventManager.Broadcast (Kiwi_Admob.EVENT.ShowInterstisialsBanner);
		}
	}

	public void SetItem(LuckyPickBase lucky_item)
	{
        this.lucky_item = lucky_item;
	}

	private void Init()
	{
		isPlay = false;
		isStop = false;
		isLucky = false;
		select_num = 1;
		time = 0.1f;
		time_max = 0.1f;

		for (int i = 0; i < selectList.Count; i++) {
			selectList [i].Init ();
		}

		btn_close2.SetActive (false);
		btn_stop.SetActive (false);
		btn_play.SetActive (true);

		ShowSeed ();
	}

	private void ShowSeed()
	{
		for (int i = 0; i < lbList.Count; i++) {
			LuckyPickBase data = CSVData.LuckyPickList [i];

			if (data == null) {
				continue;
			}

			lbList [i].text = data.RewardCount.ToString ();
		}
	}

	private void ClickPlay(GameObject go)
	{
		KiwiDefines.SetVolumeMusic (0);

		Kiwi_Common.Instance.PlayVideo (FinishVideo);
	}

	private void FinishVideo(bool finish)
	{
		if (finish) {
			StartCoroutine (IE_Play ());

			StartCoroutine (IE_StopButton ());
		} else {
			// 아작.....광고에서 타임아웃 돼거나 모종의 사유로 실패가 돼었다.
			KiwiDefines.SetVolumeMusic (0.7f);
		}
	}

	private IEnumerator IE_Play()
	{

		yield return null;
		yield return new WaitForSeconds (0.5f);

		KiwiDefines.SetVolumeMusic (0.7f);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		btn_play.SetActive (false);
		PlayLuckyPick ();
	}

	private IEnumerator IE_StopButton()
	{
		yield return new WaitForSeconds (1.0f);

		btn_stop.SetActive (true);
	}

	private void ClickStop(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.RulletTouch);

		isStop = true;

		btn_stop.SetActive (false);
	}

	private void PlayLuckyPick()
	{
		isLock = true;
		isPlay = true;

		OnLight ();		
	}

	private void OnLight()
	{
		selectList [select_num - 1].PlayTween ();
	}

	private void Update()
	{
		if (isPlay == false) {
			return;
		}

		time -= Defines.timeScale;

		if (time <= 0) {
			NextSelect();

			time = time_max;

			if(isStop == true)
			{
				// 종료 돌입
				if(time_max < 0.3f)
				{
					time_max += Defines.timeScale;
				}else
				{
					OnResult();
				}
			}
		}
	}

	private void OnResult()
	{
		// 결과보다 빨리 도달했을때 빠꾸먹이기.
		if (select_num == lucky_item.Index) {
			isPlay = false;
			selectList[select_num - 1].OnSelect();
			StartCoroutine (IE_OnReward ());
		}
	}

	private void NextSelect()
	{
		select_num++;

		if (select_num > select_num_max) {
			select_num = 1;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button2);

		OnLight ();
	}

	// 이후 처리
	private void OnReward()
	{
		isLock = false;

		string mission = string.Empty;

		switch (UserData.Instance.lucky_seed) {
		case 1:
			mission = KiwiDefines.GetLocalization (KiwiDefines.CSV.Game_LuckyPickGet0);
			break;
		case 2:
			mission = KiwiDefines.GetLocalization (KiwiDefines.CSV.Game_LuckyPickGet1);
			break;
		case 3:
			mission = KiwiDefines.GetLocalization (KiwiDefines.CSV.Game_LuckyPickGet2);
			break;
		case 4:
			mission = KiwiDefines.GetLocalization (KiwiDefines.CSV.Game_LuckyPickGet3);
			break;
		case 5:
			mission = KiwiDefines.GetLocalization (KiwiDefines.CSV.Game_LuckyPickGet4);
			break;
		default:
			break;
		}		

		EventManager.Broadcast<PopupRewardItem.KIND, int, string> (LobbyManager.EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, lucky_item.RewardCount, mission);
		UserData.Instance.lucky_seed = MakeSeed();										// 시드값 재설정
		UserData.Instance.isLuckyTime = false;
		UserData.Instance.Save("LuckyPick Reward", true);						// 시드값이 리셋되므로 강제 세이브..

		EventManager.Broadcast (LuckyBoxUI.EVENT.UPDATE);
	}

	private IEnumerator IE_OnReward()
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.X5);

		if (UserData.Instance.lucky_seed == 0) {
			isLucky = true;

			EffectManager.Instance.Play (EffectManager.NAME.FIREWORKS, 
				icon_gem.transform.position, 
				icon_gem, 
				RenderQueueModifier.renderType.front, 
				false).liveTime = 3;

			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.LuckyPick100);
		}else {
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.LuckyPick);
		}

		yield return new WaitForSeconds(1.0f);

		OnReward();

		btn_close2.SetActive (true);
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();

		// 특수 음식을 찾았다면. 리뷰 요청
		if (isLucky == true && UserData.Instance.isReview == false) {
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Review_LuckyPick)).YesFunction = GoReview;
		}
	}

	private void GoReview(object obj)
	{
		UserData.Instance.isReview = true;

		// 리뷰 요청하기.
		#if UNITY_ANDROID
		string url = KiwiDefines.storeURL;
		#else
		string url = "itms-apps://itunes.apple.com/app/1412080810";
		#endif

		Application.OpenURL(url);
	}

	private int MakeSeed()
	{
		// 시드값을 만든다.
		List<int> rewardIndex = new List<int> ();

		int Total = 0;
		for(int i = 0; i < CSVData.LuckyPickList.Count; ++i)
		{
			LuckyPickBase data = CSVData.LuckyPickList[i];
			
			Total += data.Chance;
			
			for(int j = 0; j < data.Chance; ++j)
			{
				rewardIndex.Add(data.Index);
			}
		}

        int rand = UnityEngine.Random.Range (0, Total);

		return rewardIndex[rand];
	}
}
