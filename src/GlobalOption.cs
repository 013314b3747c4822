using System;
using UnityEngine;

public class GlobalOption : MonoBehaviour
{
	public enum Language
	{
		Korean,
		English,
		Portuguese,
		Russian,
		German,
		Polish,
		French,
		Spanish,
		Italian,
		Japanese,
		ChineseSimplified,
		ChineseTraditional,
		Thai,
	}

	public enum Event
	{
		Localize,
	}

	private static GlobalOption instance = null;

	/// <summary> The SceneManager's option; made on first use when no scene has one. </summary>
	public static GlobalOption Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GlobalOption");
				instance = go.AddComponent<GlobalOption>();
			}
			return instance;
		}
	}

	/// <summary> Applies the saved language when it wakes. </summary>
	void Awake()
	{
		instance = this;
		SetLocalization();
	}

	private const string PREFS_KEY = "GlobalOption_Language";

	/// <summary>
	/// The saved choice; before any choice, the device language when it is listed, else English.
	/// </summary>
	public Language selectLanguage
	{
		get
		{
			Language language;

			if (PlayerPrefs.HasKey(PREFS_KEY) && Enum.TryParse<Language>(PlayerPrefs.GetString(PREFS_KEY), out language))
				return language;

			if (Enum.TryParse<Language>(Application.systemLanguage.ToString(), out language))
				return language;

			return Language.English;
		}
		set
		{
			PlayerPrefs.SetString(PREFS_KEY, value.ToString());
			PlayerPrefs.Save();

			SetLocalization();

			EventManager.Broadcast(Event.Localize);
		}
	}

	private void SetLocalization()
	{
		// A language the table has no column for is shown in English.
		string name = selectLanguage.ToString();

		if (Array.IndexOf(Localization.knownLanguages, name) < 0)
			name = Language.English.ToString();

		Localization.language = name;
	}
}
