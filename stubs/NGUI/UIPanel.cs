// Stand-in for NGUI's UIPanel: groups widgets; keeps its alpha, depth and render queue.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth = 0;
	public int startingRenderQueue = 3000;
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
