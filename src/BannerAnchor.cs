/*
 * Shifts a UIAnchor vertically by the banner height, scaled by ratio: down when the banner is at
 * the top, up otherwise.
 */
using UnityEngine;

public class BannerAnchor : MonoBehaviour
{
	UIAnchor anchor;
	float posY;
	Vector2 pos = new Vector2();
	public float ratio = 1f;
	public bool isScreenRatio;

	void Awake()
	{
		anchor = gameObject.GetComponent<UIAnchor>();
		// With isScreenRatio, ratio is multiplied once by width over height; for example, 1 on a
		// 1080x1920 screen becomes 0.5625.
		if (isScreenRatio)
		{
			float screenRatio = (float)Screen.width / (float)Screen.height;
			ratio *= screenRatio;
		}
	}

	void OnEnable()
	{
		UpdateAhchor();
	}

	void FixedUpdate()
	{
		UpdateAhchor();
	}

	void UpdateAhchor()
	{
		if (anchor == null)
			return;
		
		if (KiwiDefines.banner_anchor == KiwiDefines.BannerAnchor.TOP)
			pos.y = -KiwiDefines.banner_height;
		else
			pos.y = KiwiDefines.banner_height;

		pos.y *= ratio;

		// The offset is written only when it changes, since this runs every FixedUpdate.
		if (posY == pos.y)
			return;

		posY = pos.y;
		anchor.pixelOffset = pos;
		anchor.enabled = true;
	}
}
