// Stand-in for the iOS native plug-in's local notifications (ISN_LocalNotification, IOSNotificationController):
// nothing is shown; scheduling and cancelling print one line.
using System;
using UnityEngine;

public class ISN_LocalNotification
{
	public int Id;
	public DateTime Date;
	public string Message;

	public ISN_LocalNotification(DateTime date, string message, bool useSound)
	{
		Date = date;
		Message = message;
	}

	public void SetId(int id)
	{
		Id = id;
	}

	public void Schedule()
	{
		int seconds = (int)Math.Round((Date - DateTime.Now).TotalSeconds);
		Debug.Log("Notification scheduled " + Id + " " + Message + " in " + seconds + "s");
	}
}

public class IOSNotificationController : ISN_Singleton<IOSNotificationController>
{
	public void CancelAllLocalNotifications()
	{
		Debug.Log("Notifications cancelled");
	}
}
