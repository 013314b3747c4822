// Stand-in for the iOS native plug-in's local notifications (ISN_LocalNotification, IOSNotificationController):
// nothing is shown; the controller keeps what is scheduled and prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ISN_LocalNotification
{
	public int Id;
	public DateTime Date;
	public string Message;
	public bool UseSound;

	public ISN_LocalNotification(DateTime date, string message, bool useSound)
	{
		Date = date;
		Message = message;
		UseSound = useSound;
	}

	public void SetId(int id)
	{
		Id = id;
	}

	public void Schedule()
	{
		IOSNotificationController.instance.Scheduled.RemoveAll(n => n.Id == Id);
		IOSNotificationController.instance.Scheduled.Add(this);
		int seconds = (int)Math.Round((Date - DateTime.Now).TotalSeconds);
		Debug.Log("Notification scheduled " + Id + " " + Message + " in " + seconds + "s");
	}
}

public class IOSNotificationController : ISN_Singleton<IOSNotificationController>
{
	public List<ISN_LocalNotification> Scheduled = new List<ISN_LocalNotification>();

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
		Debug.Log("Notifications cancelled");
	}
}
