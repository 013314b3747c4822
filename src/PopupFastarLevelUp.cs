using UnityEngine;

public class PopupFastarLevelUp : APopup {
	public UIPanel background_effect;

	public GameObject go_anim;
	public AnimationEventListener animEvent;

	public UILabel lb_fastar;

	public UITexture tex_world_old;
	public UITexture tex_world_new;

	public override void Open()
	{
		base.Open ();

		SetWorld (tex_world_old);
		go_anim.SetActive (false);

		isLock = true;

		if(UserData.Instance.world_level == 1 && UserData.Instance.world_exp == 0)
		{
			FinishAnimation ();
		}
	}

	private void Start()
	{
		EventManager.AddListener (WorldLevelUI.EVENT.ANIMATION_FINISH, FinishAnimation);
		animEvent.CallString = AnimEvent;
	}

	private void SetWorld(UITexture tex_world)
	{
		string path = string.Format ("Images/World/FASTAR_{0}", UserData.Instance.world_level);

		if (tex_world != null) {
			tex_world.mainTexture = Resources.Load<Texture2D>(path);
		}
	}

	private void FinishAnimation()
	{
		background_effect.depth = 120;
		SetWorld(tex_world_new);

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.WorldLevelUp);

		go_anim.SetActive (true);

		// int to string 데이터 처리 주의 해야 함.
		lb_fastar.text = string.Format("{0}", KiwiDefines.GetWorldLevel(UserData.Instance.world_level));

		EventManager.Broadcast (Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_gift);
	}

	private void AnimEvent(string e)
	{
		TweenAlpha.Begin (this.gameObject, 1f, 0).SetOnFinished (() => {
			FinishPanel();
		});

		EventManager.Broadcast (WorldLevelEffect.EVENT.CHANGE_LEVEL, (int)UserData.Instance.world_level);
	}

	private void FinishPanel()
	{
		isLock = false;

		background_effect.depth = -99;

		ClosePopup ();

		EventManager.Broadcast (LobbyManager.EVENT.LOBBY_START);

		if (UserData.Instance.isReview)
		{
			return;
		}

		if(UserData.Instance.world_level <= 1)
		{
			return;
		}

		if(UserData.Instance.isToggleAuto == true)
		{
			return;
		}

		KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Review_FastarLevelUp)).YesFunction = GoReview;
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
}
