// Stand-in for the native clipboard bridge: copies into GUIUtility.systemCopyBuffer and prints the text.
using UnityEngine;

public class ClipBoard
{
	public static void ExportString(string text)
	{
		GUIUtility.systemCopyBuffer = text;
		Debug.Log("Clipboard: " + text);
	}
}
