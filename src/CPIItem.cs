/*
 * Shows one CPI app entry: SetItem fills the icon and labels from the app data, and a click opens
 * the app's store page through the market URL for its package id.
 */
using UnityEngine;

public class CPIItem : MonoBehaviour
{
	public UITexture tex_icon;
	public UILabel lb_name;
	public UILabel lb_reward;

	private CPIAppData data = null;

	public void SetItem(CPIAppData data)
	{
		this.data = data;

		// The icon is left unchanged when Kiwi_CPI has no texture cached for this package id.
		if (tex_icon != null && Kiwi_CPI.Instance.icon_texture_dic.ContainsKey(data.package_id))
			tex_icon.mainTexture = Kiwi_CPI.Instance.icon_texture_dic[data.package_id];

		if (lb_name != null)
			lb_name.text = data.app_name;

		if (lb_reward != null)
			lb_reward.text = data.reward.ToString();
	}

	void OnClick()
	{
		if (data == null || string.IsNullOrEmpty(data.package_id))
			return;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		Application.OpenURL("market://details?id=" + data.package_id);
	}
}
