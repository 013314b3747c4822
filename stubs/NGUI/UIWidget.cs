// Stand-in for NGUI's UIWidget (and UIDrawCall): a rectangle with color, alpha, depth and size. Nothing is drawn.
using UnityEngine;

public class UIDrawCall
{
	public int renderQueue = 3000;
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth = 0;
	public int width = 100;
	public int height = 100;

	// No draw call is ever built here, so this stays null.
	public UIDrawCall drawCall;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}

	public virtual void MakePixelPerfect()
	{
	}

	// Fits a 2D box collider on the same object to the widget's size.
	public void ResizeCollider()
	{
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box != null)
		{
			box.size = new Vector2(width, height);
		}
	}
}
