// Stand-in for NGUI's NGUITools: the component helper the scripts call (also as go.AddMissingComponent<T>()).
using UnityEngine;

public static class NGUITools
{
	// The component of that type on the object, added when absent.
	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		return comp;
	}
}
