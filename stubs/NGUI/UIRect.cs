// Stand-in for NGUI's UIRect: the base of widgets and panels, with an alpha and the bottom anchor's pixel offset.
// Nothing is laid out here, so anchoring to a target keeps nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
	}
}
