/*
 * Two shared colours, orange and sky blue, read as static fields.
 */
using UnityEngine;

public static class GTColor
{
	public static Color orange = new Color(1f, 0.6f, 0.2f);
	public static Color skyblue = new Color(0.4f, 0.8f, 1f);
}
