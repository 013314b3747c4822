// Stand-in for the Android native plug-in's local notifications (AndroidNotificationBuilder,
// AndroidNotificationManager): nothing is shown; the manager keeps what is scheduled and prints one line.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationBuilder
{
	public int Id;
	public string Title;
	public string Message;
	public int Time;
	public string SoundName;
	public bool Vibration;
	public string LargeIcon;
	public string IconName;

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}

	public void SetSoundName(string name) { SoundName = name; }
	public void SetVibration(bool vibration) { Vibration = vibration; }
	public void SetLargeIcon(string icon) { LargeIcon = icon; }
	public void SetIconName(string icon) { IconName = icon; }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

	public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
	{
		Scheduled.RemoveAll(n => n.Id == builder.Id);
		Scheduled.Add(builder);
		Debug.Log("Notification scheduled " + builder.Id + " " + builder.Title + " in " + builder.Time + "s");
		return builder.Id;
	}

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
		Debug.Log("Notifications cancelled");
	}
}
