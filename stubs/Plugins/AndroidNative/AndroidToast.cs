// Stand-in for the Android native plug-in's AndroidToast: a toast prints one line.
using UnityEngine;

public static class AndroidToast
{
	public static void ShowToastNotification(string text)
	{
		ShowToastNotification(text, 0);
	}

	public static void ShowToastNotification(string text, int duration)
	{
		Debug.Log("Toast: " + text);
	}
}
