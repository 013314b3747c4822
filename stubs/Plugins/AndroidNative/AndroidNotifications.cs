// Stand-in for the Android native plug-in's local notifications (AndroidNotificationBuilder,
// AndroidNotificationManager): nothing is shown; scheduling and cancelling print one line.
using UnityEngine;

public class AndroidNotificationBuilder
{
	public int Id;
	public string Title;
	public string Message;
	public int Time;

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}

	// Nothing is shown, so the look of a notification is not kept.
	public void SetSoundName(string name) { }
	public void SetVibration(bool vibration) { }
	public void SetLargeIcon(string icon) { }
	public void SetIconName(string icon) { }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
	{
		Debug.Log("Notification scheduled " + builder.Id + " " + builder.Title + ": " + builder.Message + " in " + builder.Time + "s");
		return builder.Id;
	}

	public void CancelAllLocalNotifications()
	{
		Debug.Log("Notifications cancelled");
	}
}
