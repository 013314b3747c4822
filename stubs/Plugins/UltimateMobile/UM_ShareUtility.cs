// Stand-in for Ultimate Mobile's UM_ShareUtility: mail and share sheets open nothing; each prints one line.
using UnityEngine;

public static class UM_ShareUtility
{
	public static void SendMail(string subject, string body, string recipients)
	{
		Debug.Log("Mail to " + recipients + ": " + subject + " " + body);
	}

	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		Debug.Log("Share: " + caption + " " + message + (texture != null ? " (image)" : ""));
	}
}
