/*
 * Lets the player pick one of thirteen interface languages or send a translation offer by mail.
 * Every language button shares one click handler, which finds the chosen language by comparing the
 * clicked object with each button field, writes it to GlobalOption and closes the popup.
 */
using UnityEngine;

public class PopupLanguage : APopup {
	public GameObject btn_close;
	public GameObject btn_translation;

	/// <summary>
	/// Adding a language needs a field here, a registration in Start and a branch in
	/// ChangeLanguage; a button left out of Start is never wired, and one with no branch closes the
	/// popup without changing the language.
	/// </summary>
	public GameObject btn_Korean;
	public GameObject btn_English;
	public GameObject btn_Portuguese;
	public GameObject btn_Russian;
	public GameObject btn_German;
	public GameObject btn_Polish;
	public GameObject btn_French;
	public GameObject btn_Spanish;
	public GameObject btn_Italian;
	public GameObject btn_Japanese;
    public GameObject btn_ChineseSimplified;
    public GameObject btn_ChineseTraditional;
	public GameObject btn_Thai;

	private void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_translation).onClick = ClickTranslation;

		// One handler for all thirteen buttons, told apart by reference rather than by separate
		// callbacks.
		UIEventListener.Get (btn_Korean).onClick = ChangeLanguage;
		UIEventListener.Get (btn_English).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Portuguese).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Russian).onClick = ChangeLanguage;
		UIEventListener.Get (btn_German).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Polish).onClick = ChangeLanguage;
		UIEventListener.Get (btn_French).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Spanish).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Italian).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Japanese).onClick = ChangeLanguage;
		UIEventListener.Get (btn_ChineseSimplified).onClick = ChangeLanguage;
        UIEventListener.Get (btn_ChineseTraditional).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Thai).onClick = ChangeLanguage;
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}

	private void ClickTranslation(GameObject go)
	{
		// The title is the localized game title in brackets followed by the donate text, such as
		// "[Game]Translate" when those two strings are "Game" and "Translate".
		string title = string.Format ("[{0}]{1}", KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Title), KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Translate_Donate));
		// The body is the first text, then two parenthesized captions each followed by " : " and
		// nothing else, then a final parenthesized line.
		string body = string.Format ("{0}\n({1} : ) \n ({2} : ) \n ({3})", 
		                             KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Translate_Mail1), 
		                             KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Translate_Mail2), 
		                             KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Translate_Mail3), 
		                             KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Translate_Mail4));

		Kiwi_Common.Instance.SendMail (title, body);
	}

	private void ChangeLanguage(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		// A click from an object that matches none of the fields leaves selectLanguage unchanged
		// but still closes the popup.
		if (go == btn_Korean) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Korean;
		} else if (go == btn_English) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.English;
		} else if (go == btn_Portuguese) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Portuguese;
		}else if (go == btn_Russian) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Russian;
		} else if (go == btn_German) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.German;
		} else if (go == btn_Polish) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Polish;
		} else if (go == btn_French) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.French;
		} else if (go == btn_Spanish) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Spanish;
		} else if (go == btn_Italian) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Italian;
		} else if (go == btn_Japanese) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Japanese;
		} else if (go == btn_ChineseSimplified) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.ChineseSimplified;
        } else if (go == btn_ChineseTraditional) {
            GlobalOption.Instance.selectLanguage = GlobalOption.Language.ChineseTraditional;
        }else if (go == btn_Thai) {
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Thai;
		}

        // Closing comes after the assignment, so the language is already set once the popup is
        // gone.
        ClosePopup();
	}
}
