// Stand-in for NGUI's UIScrollView: nothing scrolls here, so returning to the start position does nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}
