/*
 * Acts as a hub for platform services: Start runs Init, which installs anti-cheat handlers, clears
 * pending local notifications and subscribes FinishVideo to the UnityAds and AppLovin finish
 * events. PlayVideo stores one callback and hands playback to the first available provider in
 * server order, and a provider's finish event returns through FinishVideo to that callback.
 * Sharing coroutines capture or take a texture, block input around the native share call and
 * broadcast SharePhotoComplete, while the mail, notification, price and login helpers branch on
 * the platform.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class Kiwi_Common : MonoBehaviour {
	public static Action LoginAction = null;
	public float client_version = 0;
	public string bundleIdentifier = string.Empty;
	
	private static Kiwi_Common instance = null;
	public static Kiwi_Common Instance { get { return instance; } }
	
	public enum ACHIEVEMENT_KIND {
		achievement_start_of_fastar = 0,
		achievement_first_friend = 1,
		achievement_100_combo = 2,
		achievement_the_first_fastar_growth = 3,
		achievement_the_first_artifacts = 4,
		achievement_the_first_gift = 5,
		achievement_the_first_pet_summon = 6,
		achievement_the_first_top_100 = 7,
		achievement_the_first_top_1 = 8,
		achievement_beautiful_name = 9,
		achievement_play_1_hour = 10,
		achievement_combo_1000 = 11,
		achievement_100_friends = 12,
		achievement_growth_score_100 = 13,
		achievement_10_artifacts = 14,
		achievement_scores_1000000 = 15,
		achievement_fastar_growth_3 = 16,
		achievement_fastar_growth_4 = 17,
		achievement_fastar_growth_5 = 18,
		achievement_fastar_growth_6 = 19,		
	}
	public enum VideoList {
		UnityAds = 0, 
		AdColony = 1,
		AppLovin = 2,
	}
	
	/// <summary>
	/// The first instance to wake becomes Instance; later ones return early and stay alive, but
	/// Instance keeps pointing at the first.
	/// </summary>
	private void Awake() {
		if(instance != null) {
			return;
		}
		instance = this;
	}
	private void Start () {
		Init();
	}
	/// <summary>
	/// Cancelling here clears notifications scheduled in an earlier session, and the two listener
	/// registrations route the providers' finish events into FinishVideo.
	/// </summary>
	private void Init() {
		OnDetector();
		CancelAllLocalNotifications();
		EventManager.AddListener<bool>(Kiwi_UnityAds.EVENT.FinishVideo, FinishVideo);
		EventManager.AddListener<bool>(Kiwi_AppLovin.EVENT.FinishVideo, FinishVideo);
	}
	private void OnDetector() {
		ObscuredPrefs.onAlterationDetected = OnCheatingDetected;
		ObscuredCheatingDetector.StartDetection(OnCheatingDetected);
		SpeedHackDetector.StartDetection(OnCheatingDetected);
	}
	/// <summary>
	/// All three detectors share this handler. The flag is set before the title scene is requested;
	/// the "Hacking" pref keeps it for the name tint in MenuLobby and PopupMyInfo.
	/// </summary>
	private void OnCheatingDetected() {
		PlayerPrefs.SetInt("Hacking", 1);
		KiwiDefines.is_hacking = true;
		KiwiDefines.Go(Kiwi_Scene.SceneName.SceneTitle);
	}
	
	public enum EVENT {
		LOGIN_SUCCESS,
		LOGIN_FAIL,			
		
		UpdateAchievements,
		
		InAppConnect,
		InAppInventoryLoaded,
		PurchaseItem,
		RestoreItem,
		PurchaseItemResult,
		
		SharePhotoComplete,
	}
	/// <summary>
	/// Forwards a provider's result to the callback stored by the latest PlayVideo call; if no
	/// callback is stored, the result is dropped.
	/// </summary>
	public void FinishVideo(bool is_finish) {
		if(ActionFinishVideo != null) {
			ActionFinishVideo(is_finish);
		}
	}
	
	private System.Action<bool> ActionFinishVideo;
	/// <summary>
	/// Walks ServerData.video in order and returns right after the first ShowVideo broadcast; for a
	/// list of AppLovin then UnityAds, UnityAds is tried only when AppLovin has nothing ready. If
	/// the list is null or empty, or no provider is ready, the callback gets false at once.
	/// </summary>
	public void PlayVideo(System.Action<bool> result) {
		ActionFinishVideo = result;
		
		if(ServerData.video != null && ServerData.video.Count > 0) {
			for(int i = 0; i < ServerData.video.Count; i++) {
				switch(ServerData.video[i]) {
				case KiwiVideo.KIND.UnityAds:
					if(Kiwi_UnityAds.IsAvail()) {
						EventManager.Broadcast(Kiwi_UnityAds.EVENT.ShowVideo);
						return;
					}
					break;
				case KiwiVideo.KIND.AppLovin:
					if(Kiwi_AppLovin.IsAvail()) {
						EventManager.Broadcast(Kiwi_AppLovin.EVENT.ShowVideo);
						return;
					}
					break;
				case KiwiVideo.KIND.AdColony:
					if(Kiwi_AdColony.IsAvail()) {
						EventManager.Broadcast(Kiwi_AdColony.EVENT.ShowVideo);
						return;
					}
					break;
				}
			}
		}
		
		FinishVideo(false);
	}
	/// <summary>
	/// Checks AppLovin, UnityAds and AdColony in this fixed order, independent of ServerData.video,
	/// and is true if any one has a video ready.
	/// </summary>
	public bool IsAVailVideo() {
		if(Kiwi_AppLovin.IsAvail()) {
			return true;
		}
		if(Kiwi_UnityAds.IsAvail()) {
			return true;
		}
		if(Kiwi_AdColony.IsAvail()) {
			return true;
		}
		return false;
	}
	
	#region Share
	/// <summary>
	/// The title is the localized game title in brackets; the body is bracketed text listing
	/// locale, client_version, platform name and PlayFab id.
	/// </summary>
	public void SendMail() {
		string title = string.Format("[{0}]", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title));
		string body = string.Format("[Locale : {0}, Version : {1}, OS : {2}, ID: : {3}]", GlobalOption.Instance.selectLanguage, client_version, Application.platform.ToString(), PlayFabManager.Instance.PlayFabId);
		UM_ShareUtility.SendMail(title, body, "gamehelp@mail.example");
	}
	public void SendMail(string title, string body) {
		UM_ShareUtility.SendMail(title, body, "gamehelp@mail.example");
	}	
	/// <summary>
	/// A null or empty message falls back to the localized share text, and the capture rectangle
	/// covers the whole screen.
	/// </summary>
	public void ShareFullScreen(string msg) {
		if(string.IsNullOrEmpty(msg)) {
			msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_ShareText);
		}
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		StartCoroutine(IE_ShareScreen(rect, msg));
	}
	private IEnumerator IE_ShareScreen(Rect rect, string msg) {
		// ReadPixels must run after the frame has been rendered, so the capture waits for the end
		// of the frame.
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();
		
		// Waiting for the share coroutine to finish before Destroy keeps the texture alive while
		// it is being shared.
		yield return StartCoroutine(IE_SharePhoto(tex, msg));
		Destroy(tex);
	}
	public void SharePhoto(Texture2D tex, string msg) {
		StartCoroutine(IE_SharePhoto(tex, msg));
	}
	private IEnumerator IE_SharePhoto(Texture2D tex, string msg) {
		if(tex == null) {
			this.StopCoroutine("IE_SharePhoto");
			yield break;
		}
		if(Application.platform == RuntimePlatform.Android) {
			EventManager.Broadcast(KiwiAOS_Permissions.REQUEST_EVENT.PERMISSION_REQUEST, AN_ManifestPermission.WRITE_EXTERNAL_STORAGE);
		}
		// Input is switched off through SetTouch(false) around the native share call and switched
		// back on after the call returns.
		KiwiDefines.SetTouch(false);
		yield return new WaitForEndOfFrame();
		string caption = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title);
		if(string.IsNullOrEmpty(msg)) {
			msg = string.Empty;
		}
		UM_ShareUtility.ShareMedia(caption, msg, tex);	
		KiwiDefines.SetTouch(true);
		yield return null;
		yield return new WaitForEndOfFrame();
		EventManager.Broadcast(EVENT.SharePhotoComplete);
	}
	
	
	/// <summary>
	/// On Android the builder adds sound, vibration and icons; on iOS the fire time is DateTime.Now
	/// plus seconds. Other platforms schedule nothing.
	/// </summary>
	public void ScheduleLocalNotification(int id, string title, string message, int seconds) {
		switch(Application.platform) {
		case RuntimePlatform.Android:
			AndroidNotificationBuilder builder = new AndroidNotificationBuilder(id, title, message, seconds);
			builder.SetSoundName("rulletreward");
			builder.SetVibration(true);
			builder.SetLargeIcon("notification_icon");
			builder.SetIconName("notification_icon");
			
			AndroidNotificationManager.instance.ScheduleLocalNotification(builder);
			break;
		case RuntimePlatform.IPhonePlayer:
			ISN_LocalNotification localNotification = new ISN_LocalNotification(DateTime.Now.AddSeconds(seconds), message, true);
			localNotification.SetId(id);
			localNotification.Schedule();
			break;
		}
	}
	public void CancelAllLocalNotifications() {
		switch(Application.platform) {
		case RuntimePlatform.Android:
			AndroidNotificationManager.instance.CancelAllLocalNotifications();
			break;
		case RuntimePlatform.IPhonePlayer:
			IOSNotificationController.instance.CancelAllLocalNotifications();
			break;
		}
	}
	#endregion
	
	#region In-App
	public bool IsInAppConnected() {
		return KiwiAOS_Purchase.IsInventoryLoaded;
	}
	/// <summary>
	/// Returns an empty string until the purchase inventory is loaded and present; otherwise the
	/// price comes from the Android inventory's product details for SKU.
	/// </summary>
	public string GetInAppPrice(string SKU) {
		if(!IsInAppConnected()) {
			return string.Empty;
		}
		
		if(AndroidInAppPurchaseManager.Client.Inventory == null) {
			return string.Empty;
		}
		return AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(SKU).LocalizedPrice;
	}
	#endregion
	
	#region iOS Game Center / Android Google Play Login
	public bool IsPlatformLogin() {
		switch(Application.platform) {
		case RuntimePlatform.Android:
			return GooglePlayConnection.Instance.IsConnected;
		case RuntimePlatform.IPhonePlayer:
			return GameCenterManager.IsInitialized;
		default:
			return false;
		}
	}

	#endregion
}
