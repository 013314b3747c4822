/*
 * One promoted-app cell: SetItem stores the icon texture, icon name and market URL, and a click
 * opens the URL and records a title event.
 */
using UnityEngine;

public class PromotionItem : MonoBehaviour {

	public UITexture tex_icon;
	string url = string.Empty;
	string icon_name = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		if (string.IsNullOrEmpty(url))
			return;
		Application.OpenURL(url);
		var names = icon_name.Split('.');
		// The event name is the icon name before its first dot; for example, "wk.png" gives "wk".
		PlayFabManager.Instance.RequestWriteTitleEvent(names[0]);
	}

	public void SetItem(string icon_name, Texture2D tex, string url)
	{
		tex_icon.mainTexture = tex;
		this.icon_name = icon_name;
		this.url = url;
	}
}
