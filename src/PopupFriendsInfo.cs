/*
 * Shows another player's saved profile: SetUser stores a SaveData and fills the name, statistics
 * text and locale image, and Update rebuilds the statistics text every frame from that same
 * object. Start and Update both read the stored data, so SetUser has to be called before this
 * component's first frame.
 */
using UnityEngine;
using System;

public class PopupFriendsInfo : APopup {
	public GameObject btn_close;

	public UITexture tex_locale;

	public UILabel lb_display_name;

	public UILabel lb_detail;

	SaveData data;

	public override void Open()
	{
		base.Open ();


	}

	public void SetUser(SaveData data)
	{
		this.data = data;

		UpdateUI ();
	}

	private void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;

		// An empty or null display name falls back to a localized placeholder.
		if (string.IsNullOrEmpty (data.display_name) == true) {
			lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
		} else {
			lb_display_name.text = data.display_name;
		}
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		ClosePopup ();
	}

	private void UpdateDisplayName(PlayFabData pfdata)
	{
		EventManager.Broadcast (LoadingUI.EVENT.HIDE);

		// 데이터 없을 때 예외처리.
		if (string.IsNullOrEmpty (data.display_name) == true) {
			lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
		} else {
			lb_display_name.text = data.display_name;
		}
	}

	public void UpdateUI()
	{
		// Passing null is enough here because UpdateDisplayName reads only the stored data and
		// hides the loading overlay.
		UpdateDisplayName (null);
		UpdateStatistics ();
		SetLocale ();
	}

	private void Update()
	{
		// Rebuilt every frame, so a change to the stored play time shows up while the popup stays
		// open.
		UpdateStatistics ();
	}

	private void UpdateStatistics()
	{
		// 이 메서드는 실시간 갱신 가능.
		TimeSpan ts = TimeSpan.FromSeconds (data.play_time);
		string playtime;

		// 86400 seconds is one day: below it the text shows hours, minutes and seconds, otherwise
		// days, hours and minutes, so 90061 seconds gives 1, 1, 1 and drops the last second.
		if (data.play_time < 86400) {
			playtime = string.Format (Defines.TimeFormat [1], ts.Hours, ts.Minutes, ts.Seconds);
		}else {
			playtime = string.Format (Defines.TimeFormat [2], ts.Days, ts.Hours, ts.Minutes);
		}

		string bestrank = "-";

		// A best rank of zero or below is shown as a dash.
		if(data.bestrank > 0)
		{
			bestrank = data.bestrank.ToString();
		}

		int total_level = data.fairyLevel + data.pet1Level + data.pet2Level + data.pet3Level + data.pet4Level;

		// Each line pairs a localized caption with a value, both passed through
		// Defines.HexToString, with one fixed code for every caption and another for every value.
		string locale_str = string.Format("{0} : {1}", 
		                                  Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Base_Language), "A18FCD"), 
		                                  Defines.HexToString (data.locale, "E58548"));
		string pet_level = string.Format("{0} : {1}", 
		                                 Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Pet_LevelScore), "A18FCD"), 
		                                 Defines.HexToString (total_level, "E58548"));
		string str_bestrank = string.Format("{0} : {1}", 
		                                      Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestRank), "A18FCD"), 
		                                      Defines.HexToString (bestrank, "E58548"));
		string bestscore = string.Format("{0} : {1}", 
		                                 Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestScore), "A18FCD"), 
		                                 Defines.HexToString (data.bestscore, "E58548"));
		string bestcombo = string.Format("{0} : {1}", 
		                                 Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestCombo), "A18FCD"), 
		                                 Defines.HexToString (data.bestcombo, "E58548"));
		string str_playtime = string.Format("{0} : {1}", 
		                                Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_PlayTime), "A18FCD"), 
		                                Defines.HexToString (playtime, "E58548"));
		string last_save = string.Format("{0} : {1}", 
		                                 Defines.HexToString (KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_LastSave), "A18FCD"), 
		                                 Defines.HexToString (data.last_save, "E58548"));

		// Seven lines in fixed order: language, total pet level, best rank, best score, best
		// combo, play time and last save.
		lb_detail.text = string.Format ("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", 
		                                locale_str, 
		                                pet_level, 
		                                str_bestrank, 
		                                bestscore, 
		                                bestcombo, 
		                                str_playtime, 
		                                last_save);
	}

	private void SetLocale()
	{
		if (data == null) {
			tex_locale.mainTexture = null;
		} else {
			// The image path is built from the locale string itself, so a locale with no matching
			// resource assigns a null texture.
			Texture2D tex = Resources.Load<Texture2D> ("Images/Locale/" + data.locale);
			tex_locale.mainTexture = tex;
		}
	}
}
