// Stand-in for NGUI's UICamera: only its input switches and touch thresholds; the host's tap does nothing while useTouch is off.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;
}
