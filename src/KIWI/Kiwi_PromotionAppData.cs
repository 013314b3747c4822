/*
 * Object shapes for the promotion JSON: a list of apps, each with a reward, an active flag, an
 * icon name and URL, and per-platform market links and locales. Kiwi_Promotion deserializes into
 * these types by field name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace KIWI
{
	public class PromotionAppList
	{
		public List<PromotionAppData> list = new List<PromotionAppData>();
	}
	public class PromotionAppData
	{
		public int reward;
		public bool isActive = true;
		public string icon_name = string.Empty;
		public string icon_url = string.Empty;
		public List<PromotionAppPlatform> platform = new List<PromotionAppPlatform>();
	}

	public class PromotionAppPlatform
	{
		public RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// An empty list matches no language in GetActiveList; "Global" matches every language.
		/// </summary>
		public List<string> locale = new List<string>();
		public string market_url = string.Empty;

		public PromotionAppPlatform() { }
		public PromotionAppPlatform(RuntimePlatform p, string url) {
			platform = p;
			market_url = url;
		}
	}
}
