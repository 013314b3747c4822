// Stand-in for NGUI's UIAnchor: keeps the pixel offset it would pin its object with; there is no screen to pin to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset = Vector2.zero;
}
