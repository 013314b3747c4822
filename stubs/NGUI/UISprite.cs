// Stand-in for NGUI's UISprite: a widget that keeps the name of its atlas sprite and its fill amount.
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}
