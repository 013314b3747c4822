// Stand-in for NGUI's UITable: nothing is laid out here, so repositioning the children does nothing.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
	}
}
