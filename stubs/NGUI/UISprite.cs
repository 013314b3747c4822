// Stand-in for NGUI's UISprite: a widget that keeps the name of its atlas sprite and its fill amount.
public class UISprite : UIWidget
{
	public string spriteName = "";
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = UnityEngine.Mathf.Clamp01(value); }
	}
}
