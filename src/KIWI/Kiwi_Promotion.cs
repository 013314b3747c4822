/*
 * Loads the promotion list from PlayFab title data and downloads each app's icon into static
 * fields that Promotion reads. ResponseTitleData parses the "Promotion" JSON. For each app it uses
 * icon_url directly, requests a download URL by icon name, or reuses a cached URL.
 * ResponseGetContentDownloadUrl caches the URL and starts one download per icon not yet stored.
 * GetActiveList returns only apps that are active, match this platform and locale, and have an
 * icon.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System.Linq;
using System.Collections;

namespace KIWI
{
	public class Kiwi_Promotion : MonoBehaviour
	{
		/// <summary>
		/// Null until title data with a Promotion entry is parsed; each parse replaces it as a
		/// whole.
		/// </summary>
		public static List<PromotionAppData> appDataList = null;
		/// <summary>
		/// Static, so icons persist across instances; an entry here is required for an app to
		/// appear in GetActiveList.
		/// </summary>
		public static Dictionary<string, Texture2D> iconTextureDic = new Dictionary<string, Texture2D>();
		/// <summary>
		/// Cache of icon name to download URL, so a later title data refresh reuses the URL instead
		/// of requesting it again.
		/// </summary>
		public Dictionary<string, string> iconURLDic = new Dictionary<string, string>();

		/// <summary>
		/// Every platform other than iOS, the editor included, counts as Android, so Android
		/// entries still match.
		/// </summary>
		public static RuntimePlatform GetPlatform()
		{
			RuntimePlatform platform = RuntimePlatform.Android;
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					platform = Application.platform;
					break;
				case RuntimePlatform.IPhonePlayer:
					platform = Application.platform;
					break;
				default:
					platform = RuntimePlatform.Android;
					break;
			}
			return platform;
		}
		public static List<PromotionAppData> GetActiveList()
		{
			List<PromotionAppData> list = new List<PromotionAppData>();
			if (appDataList == null)
				return list;

			for (int i = 0; i < appDataList.Count; i++)
			{
				if (appDataList[i].isActive == false)
					continue;

				var data = appDataList[i].platform.Find(PromotionAppPlatform => PromotionAppPlatform.platform == GetPlatform());
				if (data == null)
					continue;

				// An app shows when its platform entry lists "Global" or the selected language's
				// name; for example, locale ["Korean"] matches only when Korean is selected.
				if (data.locale.Contains("Global") || data.locale.Contains(GlobalOption.Instance.selectLanguage.ToString()))
				{
					if(iconTextureDic.ContainsKey(appDataList[i].icon_name))
						list.Add(appDataList[i]);
				}
			}
			return list;
		}

		void Start()
		{
			EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetTitleData, ResponseTitleData);
			EventManager.AddListener<string, string>(PlayFabManager.RESPONSE_EVENT.GetContentDownloadUrl, ResponseGetContentDownloadUrl);
		}
		void ResponseGetContentDownloadUrl(string key, string url)
		{
			// The URL is stored before the checks below, so one that arrives before the list is
			// parsed is reused by ResponseTitleData.
			iconURLDic[key] = url;

			if (appDataList == null)
				return;
			var data = appDataList.Find(PromotionAppData => PromotionAppData.icon_name == key);
			if (data == null)
				return;

			if (iconTextureDic.ContainsKey(key) == false)
				StartCoroutine(IE_WebImage(key, url));
		}
		IEnumerator IE_WebImage(string key, string url)
		{
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				// Only a non-null texture is stored; without one the app stays out of
				// GetActiveList.
				if (www.texture != null)
				{
					iconTextureDic[key] = www.texture;
				}
			}
		}
		void ResponseTitleData()
		{
			if (PlayFabCenter.titleDataList == null)
				return;

			PromotionAppList list = null;
			if (PlayFabCenter.titleDataList.ContainsKey("Promotion"))
				list = JsonReader.Deserialize<PromotionAppList>(PlayFabCenter.titleDataList["Promotion"]);
			if (list == null)
				return;

			appDataList = list.list;
			for (int i = 0; i < appDataList.Count; i++)
			{
				var data = list.list[i];
				// A URL given in the JSON takes priority over a PlayFab content lookup.
				if (string.IsNullOrEmpty(data.icon_url) == false)
				{
					ResponseGetContentDownloadUrl(data.icon_name, data.icon_url);
				}
				else if (iconURLDic.ContainsKey(data.icon_name) == false)
				{
					PlayFabManager.Instance.RequestGetContentDownloadUrl(data.icon_name);
				}
				else
				{
					ResponseGetContentDownloadUrl(data.icon_name, iconURLDic[data.icon_name]);
				}
			}
		}

		/// <summary>
		/// Builds sample data for three apps and copies its JSON, in the shape ResponseTitleData
		/// reads, to the clipboard; the live list is not touched.
		/// </summary>
		public void Test_Promotion()
		{
			PromotionAppList list = new PromotionAppList();
			PromotionAppData appData = new PromotionAppData();
			//App 스타 잇
			appData.isActive = true;
			appData.reward = 0;
			appData.icon_name = "fastar.png";
			PromotionAppPlatform appPlatform = new PromotionAppPlatform(RuntimePlatform.Android, "market://details?id=com.example.promoone");
			// Only this Android entry gets a locale; the other entries have empty lists, which
			// GetActiveList skips.
			appPlatform.locale.Add(SystemLanguage.Korean.ToString());
			appData.platform.Add(appPlatform);
			appData.platform.Add(new PromotionAppPlatform(RuntimePlatform.IPhonePlayer, "http://itunes.apple.com/app/id1000000001?mt=8"));
			list.list.Add(appData);


			appData = new PromotionAppData();

			//App 워크
			appData.isActive = true;
			appData.reward = 0;
			appData.icon_name = "wk.png";
			appData.platform.Add(new PromotionAppPlatform(RuntimePlatform.Android, "market://details?id=com.example.promotwo"));
			appData.platform.Add(new PromotionAppPlatform(RuntimePlatform.IPhonePlayer, "https://itunes.apple.com/app/id1000000002?mt=8"));
			list.list.Add(appData);

			appData = new PromotionAppData();

			//App 거지왕 슬래시
			appData.isActive = true;
			appData.reward = 0;
			appData.icon_name = "bk.png";
			appData.platform.Add(new PromotionAppPlatform(RuntimePlatform.Android, "market://details?id=com.example.promothree"));
			appData.platform.Add(new PromotionAppPlatform(RuntimePlatform.IPhonePlayer, "http://itunes.apple.com/app/id1000000003?mt=8"));
			list.list.Add(appData);

			var data = JsonWriter.Serialize(list);
			UnityEngine.GUIUtility.systemCopyBuffer = data;
		}
	}
}
